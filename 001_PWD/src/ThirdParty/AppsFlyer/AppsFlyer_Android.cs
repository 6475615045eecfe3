/*
 * Android AppsFlyer service. Init decodes the app id and key from the third-party settings using
 * the service id, sets the plugin's debug flag, key and app id, then starts it with the callback
 * object name "AppsFlyerTrackerCallbacks". Track forwards each event as a rich event.
 */
using System.Collections.Generic;
using Code.Security;
using Settings;
using UnityEngine;

namespace ThirdParty.AppsFlyer
{
    public class AppsFlyer_Android : AppsFlyer_Default
    {
        public override void Init(ThirdPartySettings settings, bool isDebug)
        {
            var appId = SecureStringSlow.Decode(settings.afAppIdAndroid, AppsFlyerExt.ServiceId);
            var key = SecureStringSlow.Decode(settings.afKeyAndroid, AppsFlyerExt.ServiceId);
            
            global::AppsFlyer.setIsDebug(isDebug);
            global::AppsFlyer.setAppsFlyerKey(key);
            global::AppsFlyer.setAppID(appId);
            global::AppsFlyer.init(key, AppsFlyerExt.ServiceId + "TrackerCallbacks");
        }

        public override void Track(string eventName, Dictionary<string, string> data)
        {
            global::AppsFlyer.trackRichEvent(eventName, data);
        }
    }
}
