using System;
using System.Collections;
using UnityEngine;

namespace Extension
{
    public static class SecureChannel
    {
        /// <summary>
        /// Salt of the event report sign (NativeCall.ReportEvent); empty until the game sets it.
        /// </summary>
        public static string EventKey { get; set; } = string.Empty;

        static Runner runner;

        /// <summary>
        /// HTTP GET through WWW in a coroutine; the callback runs on the main thread with the body,
        /// or with false and null on any failure.
        /// </summary>
        public static void GetWithCallback(string url, Action<bool, byte[]> callback)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("_secure_channel");
                GameObject.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            runner.StartCoroutine(Get(url, callback));
        }

        static IEnumerator Get(string url, Action<bool, byte[]> callback)
        {
            WWW www = new WWW(url);
            yield return www;
            bool success = string.IsNullOrEmpty(www.error) && www.bytes != null;
            callback(success, success ? www.bytes : null);
        }

        class Runner : MonoBehaviour
        {
        }
    }
}
