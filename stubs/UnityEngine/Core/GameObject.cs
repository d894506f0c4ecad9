// Stand-in for UnityEngine's GameObject (engine not rebuilt): name/tag/layer, activity, components, Find by name/path/tag
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted here, while Unity rejects a tag that is not defined in the tag
        /// manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity only allows layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer;
        public Transform transform { get; private set; }

        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;                 // activeSelf
        internal bool asset;                       // set on a prefab root (Engine.Prefab): it and its children are never live
        internal SceneData ownScene;               // the scene of this object when it is a root

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownScene = Engine.SceneForNewRoot();
            Engine.objects.Add(this);
            transform = new Transform();
            Engine.Attach(this, transform);
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parentRaw)
                    if (!t.gameObject.self) return false;
                return !destroyed;
            }
        }

        // Not an asset (prefab) and not destroyed.
        internal bool IsLive { get { return !destroyed && !transform.root.gameObject.asset; } }

        internal SceneData SceneData { get { return transform.root.gameObject.ownScene; } }

        public Scene scene { get { return new Scene(SceneData); } }

        public void SetActive(bool value)
        {
            if (self == value || destroyed) return;
            var before = Engine.ActiveStates(this);
            self = value;
            Engine.ActivationChanged(before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (type == typeof(Transform)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            if (c is MonoBehaviour b) Engine.AwakeOrDefer(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // Depth first, this object first (whatever its activity), then the active children.
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list, true);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list, bool isSelf)
        {
            if (!isSelf && !includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, includeInactive, list, false);
        }

        // By name, or by path "a/b" ("/a/b" for a root): live, active objects only.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (!go.IsLive || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentRaw;
                    ok = (object)t != null && t.gameObject.name == parts[i];
                }
                if (ok && rooted && (object)t.parentRaw != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Any tag string matches here, and a tag that is not defined gives an empty array, while
        /// Unity throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && go.IsLive && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
