// Stand-in for the AppsFlyer Unity plugin (static AppsFlyer class): attribution is not rebuilt; calls are logged.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }
    public static void setAppID(string appId) { }
    public static void setCollectIMEI(bool collect) { }
    public static void init(string devKey) { Debug.Log("AppsFlyer init"); }
    public static void trackAppLaunch() { Debug.Log("AppsFlyer app launch"); }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("AppsFlyer event " + eventName + (eventValues == null ? "" : " " + string.Join(",", eventValues)));
    }
}
