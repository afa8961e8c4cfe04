// Stand-in for GameAnalytics (GameAnalyticsSDK): a plain stand-in that logs what it receives.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");
        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics: design " + eventName);
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            Debug.Log($"GameAnalytics: {progressionStatus} {progression01}");
    }
}
