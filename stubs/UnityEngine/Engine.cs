// Stand-in for the Unity engine (UnityEngine): the player's frame loop, scenes, invokes,
// coroutines and trigger physics. Its public members are for the host alone (example/ and tests/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly List<string> labels = new List<string>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<Collider, int> ids = new Dictionary<Collider, int>();
        internal static string pendingScene;
        static bool building;
        static int frame;

        internal class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

        class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float until; public int frame; }

        /// <summary>Host only: registers the code that builds a scene, as the editor saved it.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Host only: the GUI labels drawn in the last frame.</summary>
        public static IReadOnlyList<string> Labels => labels;

        /// <summary>Host only: hold or let go of a key.</summary>
        public static void HoldKey(KeyCode key) => keys.Add(key);
        public static void ReleaseKey(KeyCode key) => keys.Remove(key);

        /// <summary>Host only: every live object, for printing what the screen shows.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToList();

        /// <summary>Host only: an object's components, for printing what it holds.</summary>
        public static IEnumerable<Component> Components(GameObject g) => g.components.ToList();

        /// <summary>Host only: the shader globals that scripts have set.</summary>
        public static IReadOnlyDictionary<string, float> ShaderGlobals => Shader.globals;

        /// <summary>Host only: clears every object, tween, invoke and service state for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            invokes.Clear(); routines.Clear(); destroys.Clear(); keys.Clear(); labels.Clear(); touching.Clear(); ids.Clear();
            pendingScene = null;
            DG.Tweening.DOTween.KillAll();
            Advertisements.Advertisement.isInitialized = false;
            Time.time = 0; Time.timeScale = 1;
            Application.targetFrameRate = -1;
            PlayerPrefs.Reload();
        }

        /// <summary>Host only: loads a scene now, as at the end of a frame.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.ToList())
                if (!Root(g).keep) Kill(g);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject g in objects.ToList()) Wake(g);
            EndDestroys();
        }

        /// <summary>Host only: runs frames of a fixed 1/60 s; deltaTime is scaled by timeScale.</summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        static void Frame()
        {
            frame++;
            Time.unscaledDeltaTime = 1f / 60;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (b.started || !Live(b)) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
            }
            // FixedUpdate runs exactly once a frame, even when timeScale is 0; Unity instead runs
            // it on fixed time steps, zero or several times a frame, and not at all while time is
            // stopped.
            Each(live, "FixedUpdate");
            Triggers();
            // No LateUpdate is sent after Update, unlike Unity.
            Each(live, "Update");
            RunInvokes();
            RunRoutines();
            DG.Tweening.DOTween.Step(Time.deltaTime);
            labels.Clear();
            // OnGUI is called once a frame here, while Unity calls it at least twice, for the
            // layout and the repaint event, so labels hold one copy of each text drawn.
            Each(live, "OnGUI");
            EndDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void Each(List<MonoBehaviour> live, string method)
        {
            foreach (MonoBehaviour b in live)
                if (b.started && Live(b)) Call(b, method);
        }

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        /// <summary>
        /// Calls a method by name, private ones too; null when the type has none. As in the
        /// player, an exception in a script is logged and the frame goes on.
        /// </summary>
        internal static object Call(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name, args.Length), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[(type, name, args.Length)] = m;
            }
            try { return m?.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || building) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
        }

        /// <summary>
        /// Awakes the components of an object and its children that are active and not yet awake,
        /// then sends OnEnable to each script that was not live.
        /// </summary>
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList())
            {
                Awake(c);
                if (c is MonoBehaviour m && m.awoken && m.enabled && !m.live)
                {
                    m.live = true;
                    Call(m, "OnEnable");
                }
            }
            foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        /// <summary>Marks the components of an object and its children no longer live, so they get OnEnable when shown again.</summary>
        internal static void Sleep(GameObject g)
        {
            // OnDisable is not sent here, unlike Unity, which calls it on each enabled script of
            // an object that is deactivated.
            foreach (Component c in g.components) c.live = false;
            foreach (Transform child in g.transform.children) Sleep(child.gameObject);
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active, tag = source.tag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = Clone(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return copy;
        }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            // Every instance field is copied, private and non-serialized ones too, while Unity's
            // Instantiate copies only serialized fields and leaves the rest at their defaults;
            // references into the cloned tree point at their copies, and objects other than arrays
            // and generic lists, such as dictionaries, stay shared with the source.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is sent to the scripts here, unlike Unity, which calls
        /// both when an object is destroyed or its scene unloads.
        /// </summary>
        static void Kill(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
            objects.Remove(g);
        }

        static void EndDestroys()
        {
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                if (d.obj is GameObject g) Kill(g);
                else if (d.obj is Component c && c.gameObject)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        internal static void Schedule(MonoBehaviour target, string method, float time, float rate) =>
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, rate = rate });

        /// <summary>Each due invoke runs once a frame; a repeating one then waits its rate again.</summary>
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.time) continue;
                if (!i.target || i.rate < 0) invokes.Remove(i);
                else i.due += i.rate;
                if (i.target) Call(i.target, i.method);
            }
        }

        /// <summary>Runs the routine to its first yield now, then on later frames.</summary>
        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, frame = frame };
            r.stack.Push(routine);
            if (Step(r)) routines.Add(r);
            return new Coroutine();
        }

        internal static void StopRoutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        static bool Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    return false;
                }
                if (!more) { r.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = top.Current;
                // Any other yielded value, such as the Coroutine that StartCoroutine returns, just
                // resumes on a later frame; Unity would wait for that nested coroutine to finish.
                r.until = top.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                return true;
            }
            return false;
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                bool ready = r.frame != frame && (r.wait is WWW www ? www.isDone : Time.time >= r.until);
                if (ready && !Step(r)) routines.Remove(r);
            }
        }

        /// <summary>
        /// Compares the boxes of active, enabled colliders where one side has a Rigidbody, and sends
        /// OnTriggerEnter and OnTriggerExit to the MonoBehaviours of both objects.
        /// </summary>
        static void Triggers()
        {
            List<BoxCollider> boxes = objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Trigger messages come from any overlap with a box whose own object holds a
            // Rigidbody; Unity sends them only when one of the colliders is marked as a trigger,
            // sends collision messages otherwise, and counts a Rigidbody on a parent as well.
            foreach (BoxCollider a in boxes.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (BoxCollider b in boxes)
                    if (a != b && a.Overlaps(b)) now.Add(Id(a) < Id(b) ? (a, b) : (b, a));
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach (var p in now.Where(p => !before.Contains(p)).ToList()) Send(p, "OnTriggerEnter");
            foreach (var p in before.Where(p => !now.Contains(p) && Enabled(p.Item1) && Enabled(p.Item2)).ToList()) Send(p, "OnTriggerExit");
        }

        static int Id(Collider c)
        {
            if (!ids.TryGetValue(c, out int id)) ids[c] = id = ids.Count;
            return id;
        }

        static bool Enabled(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Send((Collider a, Collider b) pair, string method)
        {
            foreach (MonoBehaviour m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (m) Call(m, method, pair.b);
            foreach (MonoBehaviour m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (m) Call(m, method, pair.a);
        }
    }
}
