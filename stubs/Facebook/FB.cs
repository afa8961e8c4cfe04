// Stand-in for Facebook's SDK (Facebook.Unity): a plain stand-in that logs what it receives.
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init() => Debug.Log("Facebook: initialized");
        public static void LogAppEvent(string logEvent) => Debug.Log("Facebook: " + logEvent);
    }
}
