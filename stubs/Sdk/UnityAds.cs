// Plain stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad service: it records
// what was initialized and shown; a placement is ready once initialized.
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
        /// <summary>Host side: the placements shown, in order.</summary>
        public static readonly List<string> shown = new List<string>();

        public static bool isSupported { get; set; } = true;
        public static bool isInitialized { get; private set; }
        public static string gameId { get; private set; }
        public static bool testMode { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            isInitialized = true;
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId) => Show(placementId, null);

        /// <summary>Reports Finished to the callback once the ad was shown, Failed when not initialized.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (isInitialized) shown.Add(placementId);
            showOptions?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }

        internal static void Reset()
        {
            shown.Clear();
            isSupported = true;
            isInitialized = false;
            gameId = null;
            testMode = false;
        }
    }
}
