/*
 * Holds the serialized pieces of the chest opening scene: camera, chest and card animations, card
 * anchor points, a card view and sound clips. It exposes them through read-only properties so that
 * other code can drive them. On Start it changes the global render settings, setting flat ambient
 * lighting in the configured color and the configured skybox when one is assigned. Nothing here
 * restores the earlier values, so they stay in effect until something else sets them.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class ChestScene : MonoBehaviour
    {
        [SerializeField]
        private Animation _cameraAnimation;
        [SerializeField]
        private Animation _chestAnimation;
        [SerializeField]
        private Animation[] _cardsAnimations;
        [SerializeField]
        private Transform[] _5cardPoint;
        [SerializeField]
        private SmallCardView _defaultCardItem;
        [SerializeField]
        private AudioClip _shakeChestAudioClip;
        [SerializeField]
        private AudioClip _takeChestAudioClip;
        [SerializeField]
        private AudioClip _spawnChestAudioClip;
        [SerializeField]
        private AudioClip _openChestAudioClip;
        [SerializeField]
        Material _skyboxMaterial;
        /// <summary>
        /// Used unless overridden in the inspector, and applied as the flat ambient sky color.
        /// </summary>
        [SerializeField]
        Color32 _ambientLight = new Color32(29, 32, 34, 255);

        public Animation CameraAnimation
        {
            get {
                return _cameraAnimation;
            }
        }
        public Animation ChestAnimation
        {
            get {
                return _chestAnimation;
            }
        }
        public Animation[] CardAnimations
        {
            get {
                return _cardsAnimations;
            }
        }
        public Transform[] FiveCardPoints
        {
            get {
                return _5cardPoint;
            }
        }
        public SmallCardView DefaultCardItem
        {
            get {
                return _defaultCardItem;
            }
        }
        public AudioClip OpenChestAudioClip
        {
            get {
                return _openChestAudioClip;
            }
        }
        public AudioClip SpawnChestAudioClip
        {
            get {
                return _spawnChestAudioClip;
            }
        }
        public AudioClip ShakeAudioClip
        {
            get {
                return _shakeChestAudioClip;
            }
        }
        public AudioClip TakeAudioClip
        {
            get {
                return _takeChestAudioClip;
            }
        }
        void Start()
        {
            ApplyAmbient();
            
            // With no material assigned, the skybox already in RenderSettings is left unchanged.
            if (_skyboxMaterial != null)
                RenderSettings.skybox = _skyboxMaterial;
        }
        void ApplyAmbient()
        {
            // Flat mode makes the sky color the single ambient color, so the ground and equator
            // colors are not used.
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientSkyColor = _ambientLight;
        }
    }
}
