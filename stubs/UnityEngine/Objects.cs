// Stand-in for the Unity engine's Object, GameObject, Component, Behaviour and ScriptableObject (stubs/UnityEngine).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        string objName;
        readonly int id = ++nextId;
        internal bool destroyed, dying;

        public Object() { Engine.Track(this); }

        public string name
        {
            get => this is Component c && (object)c.gameObject != null ? c.gameObject.name : objName ?? "";
            set { if (this is Component c && (object)c.gameObject != null) c.gameObject.name = value; else objName = value; }
        }
        public int GetInstanceID() => id;
        /// <summary>
        /// The type is printed by its short name, so a GameObject reads "Cube (GameObject)",
        /// whereas Unity prints the full name, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => id;

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) => Engine.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Engine.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, position, rotation);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null, null);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) { var a = Engine.FindAll(type, false); return a.Count > 0 ? a[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type, false).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool asset, self = true;
        internal int sceneHandle;
        public Transform transform { get; }
        /// <summary>
        /// Any string is stored as the tag here, while Unity throws a UnityException when a tag
        /// that is not defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            Engine.AddNew(this);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            transform = new Transform(this);
            comps.Add(transform);
        }

        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => Engine.SceneOf(this);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); foreach (var c in comps) if (c is T t && !c.destroyed) results.Add(t); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(this, includeInactive, l, true); return l.Count > 0 ? l[0] : default; }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { foreach (var c in GetComponentsInChildren<Component>(includeInactive)) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(this, includeInactive, l, false); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); Collect(this, includeInactive, result, false); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        static void Collect<T>(GameObject go, bool inactive, List<T> list, bool first)
        {
            if (!inactive && !go.activeInHierarchy) return;
            foreach (var c in go.comps) if (c is T t && !c.destroyed) { list.Add(t); if (first) return; }
            foreach (var ch in go.transform.children.ToArray()) { Collect(ch.gameObject, inactive, list, first); if (first && list.Count > 0) return; }
        }

        /// <summary>
        /// This stub also searches inactive GameObjects. Unity's GetComponentInParent without
        /// includeInactive skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default; }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, options);

        /// <summary>
        /// The name must equal the whole object name. Unity's GameObject.Find also accepts a
        /// '/'-separated hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Engine.FindGameObject(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.FindGameObject(g => g.tag == tag);
    }

    public class Component : Object
    {
        GameObject go;
        public Component() { go = Engine.constructing; }
        internal Component(GameObject owner) { go = owner; }
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => go.GetComponents(results);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => go.GetComponentsInChildren(includeInactive, result);
        public void GetComponentsInChildren<T>(List<T> results) => go.GetComponentsInChildren(results);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
        internal virtual void Sync(bool active) { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if ((object)gameObject != null) Engine.SyncOne(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy && !destroyed;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
