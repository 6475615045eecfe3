// Stand-in for the AppsFlyer attribution plug-in (global AppsFlyer): accepts the settings and events and writes the events to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    static string _devKey;
    static string _appId;
    static bool _isDebug;

    public static void setAppsFlyerKey(string key)
    {
        _devKey = key;
    }

    public static void setAppID(string appId)
    {
        _appId = appId;
    }

    public static void setIsDebug(bool isDebug)
    {
        _isDebug = isDebug;
    }

    /// <summary>
    /// callbackObject is ignored, so no attribution callback ever arrives; the real plug-in reports
    /// its results back to the named object.
    /// </summary>
    public static void init(string key, string callbackObject)
    {
        _devKey = key;
        Debug.Log("[AppsFlyer] init app " + _appId + (string.IsNullOrEmpty(_devKey) ? " without a dev key" : "") + (_isDebug ? " (debug)" : ""));
    }

    public static void trackAppLaunch()
    {
        Debug.Log("[AppsFlyer] app launch, app " + _appId);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var values = eventValues == null ? string.Empty : string.Join(", ", eventValues.Select(pair => pair.Key + "=" + pair.Value));
        Debug.Log("[AppsFlyer] event " + eventName + " {" + values + "}");
    }
}
