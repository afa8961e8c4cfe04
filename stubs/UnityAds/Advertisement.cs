// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain stand-in that is ready once
// initialized and logs each ad it shows; a rewarded video always plays to the end.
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
        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Debug.Log("Unity Ads: initialized " + gameId);
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: showing " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
