// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service with no ad ready; a test may
// set one for its run with Advertisement.TestSetReady. It is a stand-in, not the library.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Placements asked to show.
        public static readonly List<string> Shown = new List<string>();
        static bool ready;
        static ShowResult result;

        static Advertisement() { Host.OnReset += () => { isInitialized = ready = false; Shown.Clear(); }; }

        public static bool isInitialized { get; private set; }

        // An ad is ready on every placement and ends with the given result once shown.
        public static void TestSetReady(bool isReady, ShowResult showResult = ShowResult.Finished)
        {
            ready = isReady;
            result = showResult;
        }

        public static void Initialize(string gameId, bool testMode = false) { isInitialized = true; }

        public static bool IsReady(string placementId) => isInitialized && ready;

        // The result arrives next frame: Failed when no ad is ready.
        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Shown.Add(placementId);
            var r = IsReady(placementId) ? result : ShowResult.Failed;
            var cb = showOptions?.resultCallback;
            if (cb != null) Host.Post(() => cb(r));
        }
    }
}
