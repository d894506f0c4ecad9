// Stand-in for the Unity player loop (engine not rebuilt): Engine.Step runs one frame, Engine.Reset clears the world
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool quitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();        // creation order
        internal static readonly List<Component> components = new List<Component>();       // creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // execution order, then creation
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<MonoBehaviour> deferredAwakes = new List<MonoBehaviour>();
        static int building;
        static SceneData loadingScene;
        static int phase;                            // step of the frame being run (1..9), 0 between frames

        // A GameObject that is an asset, like a Unity prefab: it and everything under it is never live.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.asset = true;
            return go;
        }

        public static void Step()
        {
            phase = 1; SceneManager.ProcessQueue();
            phase = 2; StartNewBehaviours();
            // FixedUpdate runs exactly once per Step in this stub, even when Time.timeScale is 0;
            // Unity runs as many fixed steps as the elapsed scaled time calls for, which can be
            // none.
            phase = 3; Tick("FixedUpdate");
            phase = 4; ResumeCoroutines(true);
            phase = 5; Tick("Update");
            phase = 6; ResumeCoroutines(false);
            phase = 7; Tick("LateUpdate");
            // OnGUI is sent once a frame here, while Unity calls it once per GUI event, so at
            // least twice a frame.
            phase = 8; Tick("OnGUI");
            phase = 9; ProcessDestroys();
            phase = 0;
            // Every frame here lasts exactly 0.02 seconds of scaled time, whereas Unity's frame
            // time follows the real clock.
            Time.now += 0.02 * Time.timeScale;
            Time.frameCount++;
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
                foreach (GameObject go in objects.ToArray())
                    if ((object)go.transform.parentRaw == null) DestroyNow(go);
            objects.Clear();
            components.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            deferredAwakes.Clear();
            building = 0;
            loadingScene = null;
            phase = 0;
            SceneManager.ResetState();
            Time.now = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            quitRequested = false;
        }

        // ---- objects and components ----

        internal static SceneData SceneForNewRoot() { return loadingScene ?? SceneManager.ActiveSceneData; }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                object[] attrs = b.GetType().GetCustomAttributes(typeof(DefaultExecutionOrder), true);
                b.order = attrs.Length > 0 ? ((DefaultExecutionOrder)attrs[0]).order : 0;
                int i = behaviours.Count;
                while (i > 0 && behaviours[i - 1].order > b.order) i--;
                behaviours.Insert(i, b);
            }
        }

        internal static bool CanRun(MonoBehaviour b)
        {
            return !b.destroyed && (object)b.go != null && b.go.IsLive && b.go.activeInHierarchy;
        }

        // Awake at once, or after the scene builder that is running returns.
        internal static void AwakeOrDefer(MonoBehaviour b)
        {
            if (building > 0) deferredAwakes.Add(b);
            else TryAwake(b);
        }

        static void TryAwake(MonoBehaviour b)
        {
            if (b.awoken || !CanRun(b)) return;
            b.awoken = true;
            Messages.Send(b, "Awake");
        }

        internal static void RunBuilder(SceneData scene, Action builder)
        {
            SceneData previous = loadingScene;
            loadingScene = scene;
            building++;
            try { builder(); }
            catch (Exception e) { Debug.LogException(e); }
            building--;
            if (building == 0)
            {
                MonoBehaviour[] list = deferredAwakes.ToArray();
                deferredAwakes.Clear();
                foreach (MonoBehaviour b in list) TryAwake(b);
            }
            loadingScene = previous;
        }

        // Whether each object of a subtree runs (live and active), taken before a change of activity or parent.
        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
        {
            List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
            AddStates(root, list);
            return list;
        }

        static void AddStates(GameObject go, List<KeyValuePair<GameObject, bool>> list)
        {
            list.Add(new KeyValuePair<GameObject, bool>(go, go.IsLive && go.activeInHierarchy));
            foreach (Transform child in go.transform.children) AddStates(child.gameObject, list);
        }

        // Objects that stopped running lose their coroutines; those that started running get their Awake.
        internal static void ActivationChanged(List<KeyValuePair<GameObject, bool>> before)
        {
            // Only Awake and the stopping of coroutines follow a change of activity in this stub;
            // Unity also sends OnEnable and OnDisable.
            foreach (var pair in before)
            {
                GameObject go = pair.Key;
                bool now = go.IsLive && go.activeInHierarchy;
                if (pair.Value == now) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour b)) continue;
                    if (now) AwakeOrDefer(b);
                    else StopCoroutines(b, x => true);
                }
            }
        }

        internal static List<Object> FindLive(Type type, bool firstOnly = false)
        {
            List<Object> found = new List<Object>();
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in objects)
                    if (go.IsLive && go.activeInHierarchy) { found.Add(go); if (firstOnly) break; }
                return found;
            }
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed && c.go.IsLive && c.go.activeInHierarchy)
                {
                    found.Add(c);
                    if (firstOnly) break;
                }
            return found;
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        static void ProcessDestroys()
        {
            List<Object> due = new List<Object>();
            for (int i = 0; i < destroys.Count; i++)
                if (destroys[i].Value <= Time.now + 1e-6) { due.Add(destroys[i].Key); destroys.RemoveAt(i--); }
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken && !b.dying)
                {
                    b.dying = true;
                    Messages.Send(b, "OnDestroy");
                }
                if (c.destroyed) return;
                Forget(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<KeyValuePair<GameObject, bool>> all = ActiveStates(go);
            foreach (var pair in all)
                foreach (Component c in pair.Key.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed && !b.dying)
                    {
                        b.dying = true;
                        Messages.Send(b, "OnDestroy");
                    }
            if (go.destroyed) return;
            foreach (var pair in all)
            {
                foreach (Component c in pair.Key.components) Forget(c);
                pair.Key.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
            Transform t = go.transform;
            if ((object)t.parentRaw != null) t.parentRaw.children.Remove(t);
            t.parentRaw = null;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                StopCoroutines(b, x => true);
            }
        }

        // ---- messages and coroutines ----

        static void StartNewBehaviours()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !b.awoken || !b.enabled || !CanRun(b)) continue;
                b.started = true;
                if (Messages.Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, "Start");
            }
        }

        static void Tick(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabled && CanRun(b)) Messages.Send(b, message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!CanRun(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.done) return;                      // stopped while it ran
            if (!more) { Stop(c); return; }
            object y = c.routine.Current;
            if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested, null);
            c.wait = y;
            c.yieldSlot = Time.frameCount * 10 + (phase == 0 ? -1 : phase);   // between frames = end of the last one
            if (y is WaitForSeconds w) c.resumeAt = Time.now + w.seconds;
        }

        // Fixed pass (step 4): WaitForFixedUpdate yielded before this frame's step 4 (so one yielded in FixedUpdate
        // goes on in the same frame). Other pass (step 6): anything else yielded in an earlier frame, once its wait is over.
        static void ResumeCoroutines(bool fixedPass)
        {
            int limit = Time.frameCount * 10 + (fixedPass ? 4 : 0);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!CanRun(c.owner)) { Stop(c); continue; }
                if ((c.wait is WaitForFixedUpdate) != fixedPass || c.yieldSlot >= limit) continue;
                if (c.wait is WaitForSeconds && Time.now + 1e-6 < c.resumeAt) continue;
                if (c.wait is AsyncOperation op && !op.isDone) continue;
                if (c.wait is Coroutine nested && !nested.done) continue;
                Advance(c);
            }
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, owner) && match(c)) Stop(c);
        }
    }
}
