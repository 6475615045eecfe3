/*
 * Static helpers for the current platform's graphics (PWD.Core.Platform.Graphics) covering high
 * quality, fullscreen, skip-chest-animation and simple loot. Can… calls HasFeature, so it is true
 * only when a setter is registered. Get… returns false when no getter exists. Set… logs an error
 * when no setter exists. GetSkipChestAnimation alone is an extension that takes the graphics
 * object directly.
 */
using UnityEngine;

namespace Platforms
{
    public static class PlatformGraphicsExt
    {
        public static bool CanChangeHighQuality()
        {
            var result = PWD.Core.Platform.Graphics.HasFeature(GraphicsFeature.HighQualityMode);
            return result;
        }

        /// <summary>
        /// On DefaultGraphics this always returns false, because that class registers no
        /// HighQualityMode getter.
        /// </summary>
        public static bool GetHighQuality()
        {
            var value = false;
            PWD.Core.Platform.Graphics.GetFeatureValue(GraphicsFeature.HighQualityMode, out value);
            return value;
        }
        
        /// <summary>
        /// When the platform has no setter, the value is not applied anywhere and only an error is
        /// logged to the Config channel.
        /// </summary>
        public static void SetHighQuality(bool value)
        {
            var enabled = PWD.Core.Platform.Graphics.SetFeatureValue(GraphicsFeature.HighQualityMode, value);
            if (!enabled)
            {
                Log.Error(LogChannels.Config, "Can't save graphics quality on this platform");    
            }
        }
        
        public static bool CanChangeFullscreen()
        {
            var result = PWD.Core.Platform.Graphics.HasFeature(GraphicsFeature.FullScreenMode);
            return result;
        }

        public static bool GetFullScreen()
        {
            var value = false;
            PWD.Core.Platform.Graphics.GetFeatureValue(GraphicsFeature.FullScreenMode, out value);
            return value;
        }
        
        public static void SetFullScreen(bool value)
        {
            var enabled = PWD.Core.Platform.Graphics.SetFeatureValue(GraphicsFeature.FullScreenMode, value);
            if (!enabled)
            {
                Log.Error(LogChannels.Config, "Can't save screen mode on this platform");    
            }
        }

        /// <summary>
        /// With DefaultGraphics this yields true, because its getter is hard-wired to true.
        /// </summary>
        public static bool GetSkipChestAnimation(this IPlatformGraphics graphics)
        {
            var value = false;
            graphics.GetFeatureValue(GraphicsFeature.SkipChestAnimationMode, out value);
            return value;
        }

        public static bool GetSimpleLoot()
        {
            bool enabled;
            PWD.Core.Platform.Graphics.GetFeatureValue(GraphicsFeature.SimpleLootMode, out enabled);
            return enabled;
        }

        /// <summary>
        /// Unlike the quality and screen setters, this one logs failures to the Game channel.
        /// </summary>
        public static void SetSimpleLoot(bool value)
        {
            var enabled = PWD.Core.Platform.Graphics.SetFeatureValue(GraphicsFeature.SimpleLootMode, value);
            if (!enabled)
            {
                Log.Error(LogChannels.Game, "Can't save simple loot mode on this platform");    
            }
        }
    }
}
