// Stand-in for the in-game log viewer (Reporter): collects the log messages and draws the latest
// of them as GUI labels.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    readonly List<string> logs = new List<string>();

    void Awake() => Application.logMessageReceived += Collect;

    void Collect(string condition, string stackTrace, LogType type)
    {
        if (!this) Application.logMessageReceived -= Collect;
        else logs.Add(type + ": " + condition);
    }

    public void OnGUIDraw()
    {
        int first = System.Math.Max(0, logs.Count - 5);
        for (int i = first; i < logs.Count; i++)
            GUI.Label(new Rect(0, 20 * (i - first), Screen.width, 20), logs[i], new GUIStyle());
    }
}
