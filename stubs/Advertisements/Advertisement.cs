// Stand-in for Unity Ads, not the real service: Initialize makes the placements ready, and Show reports
// a result to the callback at once (Finished unless a test sets Advertisement.NextResult).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Test setting: the result the next shows report.
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            options?.resultCallback?.Invoke(isInitialized ? NextResult : ShowResult.Failed);
        }

        internal static void ResetState() { NextResult = ShowResult.Finished; isInitialized = false; }
    }
}
