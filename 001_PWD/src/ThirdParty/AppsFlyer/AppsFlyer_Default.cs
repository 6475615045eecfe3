/*
 * AppsFlyer service that does nothing; the default platform uses it, and subclasses override both
 * Init and Track.
 */
using System.Collections.Generic;
using UnityEngine;
using Settings;

namespace ThirdParty.AppsFlyer
{
    public class AppsFlyer_Default : IAppsFlyer
    {
        public virtual void Init(ThirdPartySettings settings, bool isDebug)
        {
        }

        public virtual void Track(string eventName, Dictionary<string, string> data)
        {
        }
    }
}
