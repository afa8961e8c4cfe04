// Stand-in for the Unity engine (UnityEngine): colliders, rendering state, GUI labels, web
// requests, JSON and the inspector attributes, only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Compares the world-aligned bounds of the two boxes, placed by their transforms.</summary>
        internal bool Overlaps(BoxCollider other)
        {
            (Vector3 min, Vector3 max) a = Bounds(), b = other.Bounds();
            // Unlike Unity's physics, which tests the oriented boxes themselves, a rotated box
            // here counts as touching anything inside the corners of its enlarged world-aligned
            // bounds.
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        (Vector3, Vector3) Bounds()
        {
            Vector3 scale = transform.lossyScale;
            Quaternion r = transform.rotation;
            Vector3 c = transform.position + r * Vector3.Scale(center, scale);
            Vector3 e = Vector3.Scale(size, scale) * 0.5f;
            Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return (c - ext, c + ext);
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The body moves at once here, while Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Material : Object
    {
        public Color color;

        public Material() { }

        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        bool instanced;

        /// <summary>The first read gives this renderer its own copy.</summary>
        public Material material
        {
            get
            {
                if (!instanced) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
                return sharedMaterial;
            }
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }

    public static class Shader
    {
        internal static readonly Dictionary<string, float> globals = new Dictionary<string, float>();

        public static void SetGlobalFloat(string name, float value) => globals[name] = value;

        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out float v) ? v : 0;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public byte[] bytes;
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>Kept for the host, which prints the labels of the last frame.</summary>
        public static void Label(Rect position, string text, GUIStyle style) => Engine.labels.Add(text);
    }

    /// <summary>Loads file:// URLs at once and http(s) URLs in the background.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        readonly Task<byte[]> load;

        public WWW(string url)
        {
            this.url = url;
            try { load = url.StartsWith("file://") ? Task.FromResult(File.ReadAllBytes(new Uri(url).LocalPath)) : http.GetByteArrayAsync(url); }
            catch (Exception e) { load = Task.FromException<byte[]>(e); }
        }

        public bool isDone => load.IsCompleted;
        public string error => load.IsFaulted ? load.Exception.InnerException.Message : null;
        public byte[] bytes => load.Result;
        public string text => Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// No image is decoded here: the texture only carries the raw downloaded bytes, or null
        /// while loading or after a failure, where Unity's WWW gives a texture holding the decoded
        /// image.
        /// </summary>
        public Texture2D texture => new Texture2D { name = url, bytes = load.IsCompletedSuccessfully ? load.Result : null };
    }

    public static class JsonUtility
    {
        /// <summary>Public fields only: properties are not read.</summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => { for (int i = info.Properties.Count - 1; i >= 0; i--) if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i); } }
            }
        };

        /// <summary>
        /// Private fields that Unity writes through SerializeField are left out here, and
        /// dictionaries and top-level arrays are written, where Unity's JsonUtility skips them.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }

    /// <summary>Stand-in for Unity Analytics: it logs what it receives.</summary>
    public static class Analytics
    {
        public static void SetUserGender(Gender gender) => Debug.Log("Unity Analytics: gender " + gender);
        public static void SetUserBirthYear(int birthYear) => Debug.Log("Unity Analytics: birth year " + birthYear);
    }
}
