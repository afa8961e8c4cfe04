using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a clean engine, and plays it through the host's commands.
/// </summary>
static class Game
{
    public static readonly string Data = Path.Combine(Path.GetTempPath(), "ballrunner-tests-" + Environment.ProcessId);
    public static readonly List<string> Log = new List<string>();

    static Game()
    {
        Scenes.Setup(Data);
        Application.logMessageReceived += (message, stack, type) => Log.Add(message);
    }

    /// <summary>A first launch: cleared preferences, then the GamePlay scene.</summary>
    public static void Start(Action saved = null)
    {
        Restart(() =>
        {
            Preferences.Instance.Reset();
            saved?.Invoke();
        });
    }

    /// <summary>A new start of the program that finds the saved data again.</summary>
    public static void Restart(Action beforeLoad = null)
    {
        Engine.Reset();
        Log.Clear();
        typeof(StayAwake).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(Preferences).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        CrossPromo.pickGame = 0;
        UnityEngine.Random.InitState(7);
        beforeLoad?.Invoke();
        Engine.LoadScene("GamePlay");
    }

    public static string Do(string command) => Host.Run(command);

    public static void Frames(int count) => Engine.RunFrames(count);

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static GameObject Obj(string name) => GameObject.Find(name);

    public static PlyerController Ball => Find<PlyerController>();

    public static EnvironmentGenerator Track => Find<EnvironmentGenerator>();

    /// <summary>Runs frames until the condition holds, failing past the limit.</summary>
    public static void Until(Func<bool> condition, int limit = 3000)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < limit, "condition not reached");
            Engine.RunFrames(1);
        }
    }

    /// <summary>
    /// Taps once for each hurdle: inside its perfect zone, as a good player does, or when early, as
    /// soon as the last turn has ended, which makes no perfect.
    /// </summary>
    public static void Play(Func<bool> until, int limit = 3000, bool early = false)
    {
        GameObject tapped = null;
        Until(() =>
        {
            if ((early ? Find<InputController>().done : Ball.perfect) && Track.alignObject != tapped)
            {
                tapped = Track.alignObject;
                Do("click InputController.AlignNow");
            }
            return until();
        }, limit);
    }

    public static bool Logged(string text) => Log.Exists(l => l.Contains(text));
}
