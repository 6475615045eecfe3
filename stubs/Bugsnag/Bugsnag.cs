// Stand-in for the Bugsnag crash-report plug-in (global Bugsnag): keeps the context and custom tabs, and writes each report to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Bugsnag
{
    static readonly Dictionary<string, Dictionary<string, string>> _tabs = new Dictionary<string, Dictionary<string, string>>();

    public static string Context { get; set; }

    public static void AddToTab(string tabName, string attributeName, string attributeValue)
    {
        Dictionary<string, string> tab;
        if (!_tabs.TryGetValue(tabName, out tab))
        {
            tab = new Dictionary<string, string>();
            _tabs[tabName] = tab;
        }
        tab[attributeName] = attributeValue;
    }

    public static void Notify(Exception exception)
    {
        var tabs = string.Join("; ", _tabs.Select(tab => tab.Key + ": " + string.Join(", ", tab.Value.Select(pair => pair.Key + "=" + pair.Value))));
        Debug.Log("[Bugsnag] report in context '" + Context + "' (" + tabs + "): " + exception);
    }
}
