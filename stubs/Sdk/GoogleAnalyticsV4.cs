// Stand-in for GoogleAnalyticsV4 (Google Analytics plugin for Unity): events are kept in a list and logged, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4
{
    static readonly GoogleAnalyticsV4 sInstance = new GoogleAnalyticsV4();
    public readonly List<string> Events = new List<string>();

    public static GoogleAnalyticsV4 getInstance()
    {
        return sInstance;
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        string e = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
        Events.Add(e);
        Debug.Log("GoogleAnalytics event " + e);
    }
}
