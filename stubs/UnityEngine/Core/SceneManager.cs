// Stand-in for UnityEngine.SceneManagement (engine not rebuilt): scenes are built by code registered in sceneBuilders
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal string name;
        internal bool loaded;
    }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data == null ? null : data.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
    }

    public static class SceneManager
    {
        // Scene name -> code that creates the scene's objects (filled by the start program).
        public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Request> queue = new List<Request>();
        static SceneData untitled;   // holds objects made before any scene was loaded
        internal static readonly SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", loaded = true };

        sealed class Request
        {
            internal string name;
            internal bool load;
            internal LoadSceneMode mode;
            internal AsyncOperation op;
        }

        // The first loaded scene that is still loaded.
        internal static SceneData ActiveSceneData
        {
            get
            {
                if (loaded.Count > 0) return loaded[0];
                return untitled ?? (untitled = new SceneData { name = "", loaded = true });
            }
        }

        public static Scene GetActiveScene() { return new Scene(ActiveSceneData); }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in loaded)
                if (s.name == name) return new Scene(s);
            return new Scene(null);
        }

        // Built at the start of the next frame.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            if (sceneName == null || !sceneBuilders.ContainsKey(sceneName))
            {
                // A finished AsyncOperation is returned here, while Unity returns null for a scene
                // it cannot load.
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                op.Finish();
                return op;
            }
            queue.Add(new Request { name = sceneName, load = true, mode = mode, op = op });
            return op;
        }

        // Its objects are destroyed at the start of the next frame, except those kept by DontDestroyOnLoad.
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            queue.Add(new Request { name = sceneName, load = false, op = op });
            return op;
        }

        internal static void ProcessQueue()
        {
            Request[] requests = queue.ToArray();
            queue.Clear();
            foreach (Request r in requests)
            {
                // Unloading the only loaded scene is allowed here, while Unity refuses to unload
                // the last loaded scene.
                if (!r.load)
                {
                    SceneData s = loaded.Find(x => x.name == r.name);
                    if (s == null) Debug.LogError("Scene to unload is invalid: " + r.name);
                    else Unload(s);
                }
                else if (sceneBuilders.TryGetValue(r.name, out Action builder))
                {
                    if (r.mode == LoadSceneMode.Single)
                    {
                        foreach (SceneData s in loaded.ToArray()) Unload(s);
                        if (untitled != null) { Unload(untitled); untitled = null; }
                    }
                    SceneData scene = new SceneData { name = r.name, loaded = true };
                    loaded.Add(scene);
                    Engine.RunBuilder(scene, builder);
                }
                else Debug.LogError("Scene '" + r.name + "' couldn't be loaded because it has not been added to the build settings");
                r.op.Finish();
            }
        }

        static void Unload(SceneData scene)
        {
            scene.loaded = false;
            loaded.Remove(scene);
            foreach (GameObject go in Engine.objects.ToArray())
                if ((object)go.transform.parentRaw == null && go.ownScene == scene) Engine.DestroyNow(go);
        }

        internal static void ResetState()
        {
            loaded.Clear();
            queue.Clear();
            untitled = null;
        }
    }
}
