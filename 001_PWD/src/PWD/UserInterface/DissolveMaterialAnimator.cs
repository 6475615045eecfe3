/*
 * Swaps a BundledUITexture's material for a fresh copy of a dissolve material while the component
 * is enabled, and pushes the public inspector values into its shader properties. Activate, called
 * from OnEnable, saves the current material, builds the copy and seeds the cached _c values.
 * Deactivate, called from OnDisable, restores the saved material and destroys the copy. Update
 * compares each public value with its cached copy and, on any change, writes the property and
 * marks the texture changed. ExecuteInEditMode makes all of this run in the editor too.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    [ExecuteInEditMode]
    public class DissolveMaterialAnimator : MonoBehaviour
    {
        [SerializeField]
        private Material _dissolveMaterial;

        private BundledUITexture _sprite;

        /// <summary>
        /// Guards against a second activation or deactivation, so only one copy is created and the
        /// backup is never overwritten with that copy.
        /// </summary>
        private bool _activated;
        private bool _needChange;
        private Material _materialBackup;

        [Range(0, 1)]
        public float _distortion = 0.1f;
        [Range(0.5f, -0.5f)]
        public float _centerX = 0.5f;
        [Range(0.5f, -0.5f)]
        public float _centerY = 0.5f;
        [Range(20, 0)]
        public float _size = 1;
        public Color _color = new Color(0.5f, 0.5f, 0.5f, 1);

        /// <summary>
        /// These hold the last values written to the material, so Update writes a property only
        /// when its inspector value moves.
        /// </summary>
        private float _cDistortion = 0.1f;
        private float _cCenterX = 0.5f;
        private float _cCenterY = 0.5f;
        private float _cSize = 1;
        private Color _cColor = new Color(0.5f, 0.5f, 0.5f, 1);



        private void Awake()
        {
            // This is null when the GameObject has no BundledUITexture; Activate and Deactivate
            // then do nothing.
            _sprite = gameObject.GetComponent<BundledUITexture>();
        }

        private void OnEnable()
        {
            Activate();
        }

        private void OnDisable()
        {
            Deactivate();
        }

        public void Activate()
        {
            if (_sprite != null && !_activated)
            {
                _activated = true;

                _materialBackup = _sprite.material;
                _sprite.material = new Material(_dissolveMaterial);
                // Each assignment both records the cached value and passes it to the material.
                _sprite.material.SetFloat("_BumpAmt", _cDistortion = _distortion);
                _sprite.material.SetFloat("_CenterX", _cCenterX = _centerX);
                _sprite.material.SetFloat("_CenterY", _cCenterY = _centerY);
                _sprite.material.SetFloat("_Size", _cSize = _size);
                _sprite.material.SetColor("_Color", _cColor = _color);

                _sprite.SetChanged();
            }
        }

        public void Deactivate()
        {
            if (_sprite != null && _activated)
            {
                _activated = false;

                var created = _sprite.material;
                _sprite.material = _materialBackup;
                // Destroy is refused outside play mode, so edit mode uses DestroyImmediate; a
                // material equal to the backup is never destroyed.
                if (created != null && created != _materialBackup)
                {
                    if (Application.isPlaying)
                        Destroy(created);
                    else
                        DestroyImmediate(created);
                }
                _sprite.SetChanged();
            }
        }

        private void Update()
        {
            if (!_activated)
                return;

            // A 0.0001 tolerance ignores tiny float differences. Colors are compared with Color's
            // own equality.
            if (Mathf.Abs(_cDistortion - _distortion) > 0.0001f)
            {
                _cDistortion = _distortion;
                _sprite.material.SetFloat("_BumpAmt", _distortion);
                _needChange = true;
            }

            if (Mathf.Abs(_cCenterX - _centerX) > 0.0001f)
            {
                _cCenterX = _centerX;
                _sprite.material.SetFloat("_CenterX", _centerX);
                _needChange = true;
            }

            if (Mathf.Abs(_cCenterY - _centerY) > 0.0001f)
            {
                _cCenterY = _centerY;
                _sprite.material.SetFloat("_CenterY", _centerY);
                _needChange = true;
            }

            if (Mathf.Abs(_cSize - _size) > 0.0001f)
            {
                _cSize = _size;
                _sprite.material.SetFloat("_Size", _size);
                _needChange = true;
            }

            if (_cColor != _color)
            {
                _cColor = _color;
                _sprite.material.SetColor("_Color", _color);
                _needChange = true;
            }

            // SetChanged runs at most once per Update, however many properties changed.
            if (_needChange)
            {
                _needChange = false;
                _sprite.SetChanged();
            }
        }
    }
}
