/*
 * Applies a grayscale material to the BundledUITexture on the same object while the component is
 * enabled, both in play mode and in the editor. Activate saves the texture's shader, builds a
 * material from _grayscaleShader with the current factor, and assigns it. Deactivate destroys that
 * material and restores the saved shader. Update pushes later changes to the factor into the
 * material. The _activated flag keeps repeated enable or disable calls from creating or destroying
 * the material twice.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    [ExecuteInEditMode]
    public class GreyscaleAnimator : MonoBehaviour
    {
        [SerializeField]
        private Shader _grayscaleShader;

        [Range(0, 1)]
        public float _grayscaleFactor = 0.1f;
        /// <summary>
        /// Factor last written to the material; Update compares it each frame.
        /// </summary>
        private float _cGrayscaleFactor;

        /// <summary>
        /// Shader in use before activation, restored by Deactivate.
        /// </summary>
        private Shader _backupShader;
        private BundledUITexture _sprite;
        private Material _grayscaleMaterial;

        private bool _activated;
        private bool _needChange;

        private void Awake()
        {
            this._sprite = base.gameObject.GetComponent<BundledUITexture>();
        }

        private void OnEnable()
        {
            this.Activate();
        }

        private void OnDisable()
        {
            this.Deactivate();
        }

        public void Activate()
        {
            // Does nothing if the object has no texture or if it is already active.
            if (this._sprite != null && !this._activated)
            {
                this._activated = true;
                this._backupShader = this._sprite.shader;
                this._grayscaleMaterial = new Material(this._grayscaleShader);
                this._grayscaleMaterial.SetFloat("_GrayscaleFactor", this._grayscaleFactor);
                this._cGrayscaleFactor = this._grayscaleFactor;
                this._sprite.material = this._grayscaleMaterial;
                this._sprite.SetChanged();
            }
        }

        public void Deactivate()
        {
            if (this._sprite != null && this._activated)
            {
                this._activated = false;
                this._sprite.material = null;
                if (this._grayscaleMaterial != null)
                {
                    // Destroy only works in play mode; in edit mode, which ExecuteInEditMode
                    // allows, DestroyImmediate is required.
                    if (Application.isPlaying)
                        Object.Destroy(this._grayscaleMaterial);
                    else
                        Object.DestroyImmediate(this._grayscaleMaterial);
                    this._grayscaleMaterial = null;
                }
                this._sprite.shader = this._backupShader;
                this._sprite.SetChanged();
            }
        }

        private void Update()
        {
            if (!this._activated)
                return;

            // The 0.0001 tolerance ignores float noise. For example, a slider moved from 0.1 to
            // 0.5 updates the material once.
            if (Mathf.Abs(this._cGrayscaleFactor - this._grayscaleFactor) > 0.0001f)
            {
                this._cGrayscaleFactor = this._grayscaleFactor;
                this._sprite.material.SetFloat("_GrayscaleFactor", this._grayscaleFactor);
                this._needChange = true;
            }

            if (this._needChange)
            {
                this._needChange = false;
                this._sprite.SetChanged();
            }
        }
    }
}
