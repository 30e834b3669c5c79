// Stand-in for Unity: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform). Plain C#, written from the calls the game makes; no engine is behind it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // As in Unity, a destroyed object equals null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return !la && !lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Host.ScheduleDestroy(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, null, true, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Instantiate(original, parent, true, position, rotation);
        }

        static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components are cloned. Unity also instantiates other objects,
            // such as a ScriptableObject, which this stub refuses with an exception.
            if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Cloner.CloneHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, !placed);
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            else if (parent != null)
            {
                copy.transform.localPosition = source.transform.localPosition;
            }
            Host.Activate(copy);
            return original is GameObject ? (T)(object)copy : (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Host.FindAll<T>()) return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Host.FindAll<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform transformRef;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal int order;
        internal bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            transformRef = rect ? new RectTransform() : new Transform();
            AttachComponent(transformRef);
            Host.Register(this);
            foreach (Type t in types)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        internal GameObject(bool bare) { }

        internal void AttachComponent(Component c)
        {
            c.gameObjectRef = this;
            components.Add(c);
        }

        public Transform transform { get { return transformRef; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformRef; t != null; t = t.parentRef)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }
        internal bool IsPrefabPart { get { return transformRef.root.gameObject.isPrefab; } }
        internal bool InScene { get { return !destroyed && !IsPrefabPart; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (!InScene) return;
            if (value) Host.Activate(this);
            else Host.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            Host.ComponentAdded(c);
            // A TextMesh draws through a renderer on its object, which Unity adds with it.
            if (c is TextMesh && GetComponent<Renderer>() == null) AddComponent(typeof(MeshRenderer));
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transformRef.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }
        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transformRef.children) child.gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// This stub matches the exact name only. Unity also reads a name containing '/' as a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;
        [NonSerialized] internal int order;

        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef.transform; } }
        public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
        public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so turning it on or off calls no OnEnable or OnDisable here.
        /// Unity's enabled property does call them.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObjectRef.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool startQueued;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName); }
        public void StopAllCoroutines() { Host.StopCoroutines(this, null); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentRef;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // A child's world position is its parent's plus its own offset; scale and rotation of the
        // parent are not applied.
        public Vector3 position
        {
            get { return parentRef == null ? localPosition : parentRef.position + localPosition; }
            set { localPosition = parentRef == null ? value : value - parentRef.position; }
        }
        /// <summary>
        /// World rotation is just the local one here, while Unity composes it with the parents'
        /// rotations.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Transform parent { get { return parentRef; } set { SetParent(value); } }
        public Transform root { get { Transform t = this; while (t.parentRef != null) t = t.parentRef; return t; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentRef?.children.Remove(this);
            parentRef = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            if (gameObject.InScene && gameObject.activeInHierarchy) Host.Activate(gameObject);
        }
    }

    public class RectTransform : Transform { }
}
