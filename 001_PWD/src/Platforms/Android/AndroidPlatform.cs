/*
 * Android platform that swaps in Android graphics, Google store, notification and AppsFlyer
 * services, each built once in the constructor and returned by overridden properties. It reports
 * type code 1 instead of the default 0. The inherited Init reads Graphics and Store through these
 * overrides, so the Android graphics and store are the ones initialized.
 */
using System;
using ThirdParty.AppsFlyer;
using UnityEngine;

namespace Platforms.Android
{
    public class AndroidPlatform : Default.DefaultPlatform
    {
        private readonly AndroidGraphics _graphics;
        private readonly AndroidGoogleStore _googleStore;
        private readonly AndroidNotifications _notifications;
        private readonly AppsFlyer_Android _appsFlyer;

        /// <summary>
        /// The base constructor runs first and still builds the default services. They sit unused
        /// in the base auto-properties because every service property is overridden here.
        /// </summary>
        public AndroidPlatform()
        {
            _graphics = new AndroidGraphics();
            _googleStore = new AndroidGoogleStore();
            _notifications = new AndroidNotifications();
            _appsFlyer = new AppsFlyer_Android();
        }

        public override int TypeCode
        {
            get { return 1; }
        }

        public override IPlatformGraphics Graphics
        {
            get { return _graphics; }
        }

        public override IPlatformStore Store
        {
            get { return _googleStore; }
        }

        public override IPlatformNotifications Notifications
        {
            get { return _notifications; }
        }
        
        public override IAppsFlyer AppsFlyerService
        {
            get { return _appsFlyer; }
        }
    }
}
