// Stand-in for the AppsFlyer SDK (AppsFlyerSDK.AppsFlyer and the AppsFlyerObjectScript that holds
// the conversion attribute): an analytics service that records what it is sent. It is a stand-in.
using System.Collections.Generic;
using UnityEngine;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events =
            new List<KeyValuePair<string, Dictionary<string, string>>>();
        public static string CustomerUserId;

        static AppsFlyer() { Host.OnReset += () => { Events.Clear(); CustomerUserId = null; }; }

        public static void sendEvent(string eventName, Dictionary<string, string> eventValues) =>
            Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));

        public static void setCustomerUserId(string id) { CustomerUserId = id; }
    }
}

public static class AppsFlyerObjectScript
{
    // The conversion attribute; empty until a test sets it.
    public static string strAttribute = "";

    static AppsFlyerObjectScript() { Host.OnReset += () => strAttribute = ""; }
}
