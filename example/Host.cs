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
    /// frames N | click Type.Method [args] | key KeyCode | release KeyCode | load Scene | show | look Name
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
                case "look": return Look(words[1]);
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
    /// current hurdle's z and turn, the engine settings that scripts change, and the saved
    /// preferences.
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
        s.AppendLine($"engine: timeScale={Value(Time.timeScale)}, fogColor={RenderSettings.fogColor}, sleepTimeout={Screen.sleepTimeout}"
            + string.Concat(Engine.ShaderGlobals.Select(p => $", {p.Key}={Value(p.Value)}")));
        s.AppendLine("prefs: " + string.Join(", ", typeof(Preferences).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Select(p => p.Name + "=" + Value(p.GetValue(Preferences.Instance)))));
        return s.ToString();
    }

    /// <summary>
    /// For every active object of that name, or holding a component of the type of that name: its
    /// place, each component's public fields and plain properties, and its children, on or off.
    /// Properties of other types are not read, as reading one (a renderer's material) can change it.
    /// </summary>
    static string Look(string name)
    {
        var s = new StringBuilder();
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && (g.name == name || Engine.Components(g).Any(c => c.GetType().Name == name))))
        {
            Transform t = g.transform;
            s.AppendLine($"{g.name} position {t.position} rotation {t.eulerAngles} scale {t.localScale}");
            foreach (Component c in Engine.Components(g).Where(c => !(c is Transform)))
            {
                Type type = c.GetType();
                IEnumerable<string> fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => f.DeclaringType.IsSubclassOf(typeof(Component))).Select(f => f.Name + "=" + Value(f.GetValue(c)));
                IEnumerable<string> properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.DeclaringType.IsSubclassOf(typeof(Component)) && Plain(p.PropertyType)).Select(p => p.Name + "=" + Value(p.GetValue(c)));
                s.AppendLine($"  {type.Name}: {string.Join(", ", fields.Concat(properties))}");
            }
            if (t.childCount > 0)
                s.AppendLine("  children: " + string.Join(", ", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject)
                    .Select(child => child.name + (child.activeSelf ? " on" : " off"))));
        }
        return s.Length > 0 ? s.ToString() : "no active " + name + "\n";
    }

    static bool Plain(Type type) => type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Color) || type == typeof(Vector3);

    /// <summary>A plain value as it is, a material by its colour, a texture by its size, anything else by its type.</summary>
    static string Value(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o when !o => "null",
        Material m => m.color.ToString(),
        Texture2D texture => (texture.bytes?.Length ?? 0) + " bytes",
        _ when Plain(value.GetType()) => System.Convert.ToString(value, CultureInfo.InvariantCulture),
        _ => value.GetType().Name,
    };
}
