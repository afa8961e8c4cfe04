// Stand-in for Fabric's Crashlytics and Answers (Fabric.Crashlytics, Fabric.Answers): a plain
// stand-in that logs what it receives.
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void RecordCustomException(string name, string reason, string stackTrace) =>
            Debug.Log($"Crashlytics: {name} {reason} {stackTrace}");
    }
}

namespace Fabric.Answers
{
    public static class Answers
    {
        public static void LogCustom(string eventName) => Debug.Log("Answers: " + eventName);
        public static void LogLevelStart(string level) => Debug.Log("Answers: level start " + level);
        public static void LogLevelEnd(string level, double score, bool success) =>
            Debug.Log($"Answers: level end {level} score {score} success {success}");
    }
}
