// Stand-in for UnityEngine's Object (engine not rebuilt): names, ids, Destroy/Instantiate/Find and Unity's "destroyed == null" rule
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }

        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Destroyed at the end of the frame in which 't' seconds (scaled time) have passed.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c) go = c.gameObject;
            // Unity applies this only to root objects and warns for any other; this stub moves the
            // whole hierarchy, from the root up, into the kept scene instead.
            if (!IsNull(go)) go.transform.root.gameObject.ownScene = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }

        // Components (or GameObjects) of live, active objects, enabled or not, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindLive(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            List<Object> found = Engine.FindLive(typeof(T), true);
            return found.Count > 0 ? (T)found[0] : null;
        }
    }
}
