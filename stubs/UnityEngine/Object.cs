// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms,
// only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        /// <summary>The engine's null: a destroyed object is false and equals null.</summary>
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones the whole hierarchy with its components; references into it point at the clones.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.Clone(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.CopyFields(map);
            Engine.Wake(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>Takes effect at the end of the frame, or of the first frame after the delay.</summary>
        public static void Destroy(Object obj, float t) => Engine.destroys.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject)?.transform ?? ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keep = true;
        }

        /// <summary>Active objects only.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Searches this object and its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy) Engine.Wake(this);
            else Engine.Sleep(this);
        }

        /// <summary>
        /// Compares the whole name only; Unity also reads a name containing a slash as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        internal bool awoken, started, live;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        /// <summary>Calls the method of that name, private ones too, after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

        public void StopAllCoroutines() => Engine.StopRoutines(this);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent { get => _parent; set => SetParent(value); }

        /// <summary>
        /// Keeps world position and rotation but leaves localScale as it was; Unity's parent change
        /// also adjusts localScale to keep the world scale.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public Vector3 position
        {
            // World position leaves out the parents' scale; Unity scales localPosition by the
            // parent's lossy scale before rotating it.
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value.normalized : Quaternion.Inverse(_parent.rotation) * value.normalized;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        internal Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = (localRotation * Quaternion.Euler(eulers)).normalized;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            if (relativeTo == Space.Self) Rotate(new Vector3(xAngle, yAngle, zAngle));
            else rotation = Quaternion.Euler(xAngle, yAngle, zAngle) * rotation;
        }
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
