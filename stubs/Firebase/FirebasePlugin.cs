// Stand-in for the Firebase analytics plug-in (FirebasePlugin): accepts the events and user data and writes them to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FirebasePlugin
{
    static bool _inited;

    public static void init()
    {
        _inited = true;
        Debug.Log("[Firebase] init");
    }

    public static void logEvent(string name, Dictionary<string, object> parameters)
    {
        Debug.Log("[Firebase] " + (_inited ? "" : "(not inited) ") + "event " + name + " " + Format(parameters));
    }

    public static void setUserId(string userId)
    {
        Debug.Log("[Firebase] user id " + userId);
    }

    public static void setUserProperties(Dictionary<string, object> properties)
    {
        Debug.Log("[Firebase] user properties " + Format(properties));
    }

    static string Format(Dictionary<string, object> values)
    {
        return values == null ? "{}" : "{" + string.Join(", ", values.Select(pair => pair.Key + "=" + pair.Value)) + "}";
    }
}
