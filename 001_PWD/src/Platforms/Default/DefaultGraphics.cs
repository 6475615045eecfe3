/*
 * Keeps a registry of graphics features, each mapped to a bool getter and an optional setter. Init
 * first loads the simple loot flag from PlayerPrefs, then registers skip-chest-animation as
 * read-only and simple loot as read-write. HasFeature is true only for features registered with a
 * setter, so it answers "can be changed", not "can be read". GetFeatureValue and SetFeatureValue
 * return false for features with no matching delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Platforms.Default
{
    public class DefaultGraphics : IPlatformGraphics
    {
        protected const string HighQualityPref = "target_frame_rate_60";
        protected const string FullScreenPref = "fullscreen";
        /// <summary>
        /// PlayerPrefs key that stores the simple loot flag as 1 or 0.
        /// </summary>
        protected const string SimpleLootPref = "simple_loot";
        
        private readonly HashSet<GraphicsFeature> _features = new HashSet<GraphicsFeature>();
        private readonly Dictionary<GraphicsFeature, Func<bool>> _featureBoolGetters = new Dictionary<GraphicsFeature, Func<bool>>();
        private readonly Dictionary<GraphicsFeature, Action<bool>> _featureBoolSetters = new Dictionary<GraphicsFeature, Action<bool>>();

        protected bool isSimpleLoot = false;

        /// <summary>
        /// ReadSimpleLootMode must run before any get, or the simple loot getter would return the
        /// field's initial false instead of the stored choice.
        /// </summary>
        public virtual void Init()
        {
            ReadSimpleLootMode();
            
            RegisterBoolFeature(GraphicsFeature.SkipChestAnimationMode, GetSkipChestAnimationMode, null);
            RegisterBoolFeature(GraphicsFeature.SimpleLootMode, GetSimpleLootMode, SetSimpleLootMode);
        }

        public bool HasFeature(GraphicsFeature feature)
        {
            var result = _features.Contains(feature);
            return result;
        }

        /// <summary>
        /// For an unregistered feature this returns false and also sets value to false, so callers
        /// can ignore the return value and still get a defined result.
        /// </summary>
        public bool GetFeatureValue(GraphicsFeature feature, out bool value)
        {
            value = false;

            Func<bool> getter;
            if (!_featureBoolGetters.TryGetValue(feature, out getter))
            {
                return false;
            }

            value = getter();

            return true;
        }

        public bool SetFeatureValue(GraphicsFeature feature, bool value)
        {
            Action<bool> setter;
            if (!_featureBoolSetters.TryGetValue(feature, out setter))
            {
                return false;
            }

            setter(value);

            return true;
        }

        /// <summary>
        /// A null getter or setter is skipped. Registering the same feature again overwrites its
        /// earlier delegates.
        /// </summary>
        protected void RegisterBoolFeature(GraphicsFeature feature, Func<bool> getter, Action<bool> setter)
        {
            if (getter != null)
            {
                _featureBoolGetters[feature] = getter;
            }

            if (setter != null)
            {
                _featureBoolSetters[feature] = setter;
                _features.Add(feature);
            }
        }
        
        /// <summary>
        /// Always true. Because it has no setter, HasFeature reports this feature as unavailable.
        /// </summary>
        private static bool GetSkipChestAnimationMode()
        {
            return true;
        }

        protected virtual void ReadSimpleLootMode()
        {
            // A missing key defaults to 0. Any stored value other than 1 reads as false.
            isSimpleLoot = PlayerPrefs.GetInt(SimpleLootPref, 0) == 1;
        }
        
        private bool GetSimpleLootMode()
        {
            return isSimpleLoot;
        }

        /// <summary>
        /// Updates the in-memory flag first, so a later get returns the new value.
        /// </summary>
        private void SetSimpleLootMode(bool value)
        {
            isSimpleLoot = value;
            PlayerPrefs.SetInt(SimpleLootPref, value ? 1 : 0);
        }
    }
}
