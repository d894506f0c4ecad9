// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (engine not rebuilt): messages and coroutines
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public Component() { }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public Behaviour() { }

        /// <summary>
        /// Setting enabled only flips the flag in this stub; Unity also sends OnEnable or OnDisable
        /// when the object is active.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, dying;
        internal int order;                        // [DefaultExecutionOrder]

        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartByName(methodName, false, null); }

        public Coroutine StartCoroutine(string methodName, object value) { return StartByName(methodName, true, value); }

        // The method is found by name whatever its access; an IEnumerator method runs as a coroutine, another is just called.
        Coroutine StartByName(string methodName, bool hasArg, object value)
        {
            MethodInfo method = Messages.FindMethod(GetType(), methodName, hasArg ? 1 : 0);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            ParameterInfo[] ps = method.GetParameters();
            if (ps.Length != (hasArg ? 1 : 0))
            {
                Debug.LogError("Failed to call function " + methodName + " of class " + GetType().Name +
                    ": it takes " + ps.Length + " parameter(s)");
                return null;
            }
            object[] args = hasArg ? new[] { Messages.Convert(value, ps[0].ParameterType) } : null;
            if (!Engine.CanRun(this))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            object result = Messages.Invoke(this, method, args);
            return result is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
        }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
    }
}
