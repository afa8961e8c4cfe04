using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for a typed session: each command runs frames, gives the input a player
/// gives, or prints what the screen would show.
/// </summary>
public static class Host
{
    /// <summary>
    /// frames N | click Type.Method [args] | key KeyCode | release KeyCode | load Scene | show
    /// </summary>
    public static string Run(string line)
    {
        string[] words = Split(line);
        if (words.Length == 0) return "";
        try
        {
            switch (words[0])
            {
                case "frames": Engine.RunFrames(int.Parse(words[1])); return "";
                case "click": return Click(words[1], words.Skip(2).ToArray());
                case "key": Engine.HoldKey(Enum.Parse<KeyCode>(words[1])); return "";
                case "release": Engine.ReleaseKey(Enum.Parse<KeyCode>(words[1])); return "";
                case "load": Engine.LoadScene(words[1]); return "";
                case "show": return Show();
                default: return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception e)
        {
            return "error: " + (e.InnerException ?? e).Message + "\n";
        }
    }

    /// <summary>Words split on spaces; a quoted string stays one word.</summary>
    static string[] Split(string line) =>
        line.Split('"').SelectMany((part, i) => i % 2 == 1 ? new[] { part } : part.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();

    /// <summary>
    /// Calls the method on the active component of that type, as a button's OnClick does; a class
    /// that is no component is reached through its Instance.
    /// </summary>
    static string Click(string target, string[] args)
    {
        string[] parts = target.Split('.');
        Type type = typeof(GameManager).Assembly.GetTypes().First(t => t.Name == parts[0]);
        object component = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => Get(g, type)).FirstOrDefault(c => c != null)
            ?? type.GetProperty("Instance")?.GetValue(null);
        if (component == null) return "no active " + parts[0] + "\n";
        MethodInfo method = type.GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        object result = method.Invoke(component, values);
        return method.ReturnType == typeof(void) ? "" : result + "\n";
    }

    static Component Get(GameObject g, Type type) =>
        (Component)typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(g, null);

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (typeof(Component).IsAssignableFrom(type))
            return Get(GameObject.Find(arg), type);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The active panels and texts, the last frame's GUI labels, the ball's and camera's z, the
    /// current hurdle's z and turn, and the saved preferences.
    /// </summary>
    static string Show()
    {
        var s = new StringBuilder();
        List<GameObject> live = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas)
            s.AppendLine("panels: " + string.Join(", ", Enumerable.Range(0, canvas.transform.childCount)
                .Select(i => canvas.transform.GetChild(i).gameObject).Where(g => g.activeSelf && g.GetComponent<Text>() == null).Select(g => g.name)));
        foreach (Text t in live.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != ""))
            s.AppendLine($"text {t.gameObject.name}: {t.text}");
        foreach (string label in Engine.Labels) s.AppendLine("gui: " + label);
        PlyerController ball = UnityEngine.Object.FindObjectOfType<PlyerController>();
        if (ball) s.AppendLine($"ball {ball.gameObject.name} z {ball.transform.position.z:0.00}, camera z {GameObject.Find("Main Camera").transform.position.z:0.00}");
        EnvironmentGenerator track = UnityEngine.Object.FindObjectOfType<EnvironmentGenerator>();
        if (track && track.alignObject) s.AppendLine($"hurdle z {track.alignObject.transform.position.z:0.00} turn {track.alignObject.transform.eulerAngles.y:0}");
        s.AppendLine("prefs: " + string.Join(", ", typeof(Preferences).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Select(p => p.Name + "=" + System.Convert.ToString(p.GetValue(Preferences.Instance), CultureInfo.InvariantCulture))));
        return s.ToString();
    }
}
