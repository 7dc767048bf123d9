// Engine stand-in: UnityEngine.SceneManagement. Loading a scene destroys every object not kept by
// DontDestroyOnLoad, then raises sceneLoaded, where the host builds that scene's objects; an async
// load holds its progress at 0.9 while allowSceneActivation is false.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) =>
            buildIndex >= 0 && buildIndex < SceneManager.BuildScenes.Count ? "Assets/Scenes/" + SceneManager.BuildScenes[buildIndex] + ".unity" : "";
    }

    public class SceneManager
    {
        /// <summary>The scenes in the build, in build order (the host sets them).</summary>
        internal static readonly List<string> BuildScenes = new List<string> { "Loading", "MainMenu", "Gameplay" };
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static string active = "";
        static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            loading.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(BuildScenes[sceneBuildIndex]);

        /// <summary>Loads now: the old scene's objects go, the new one is built by sceneLoaded.</summary>
        internal static void Load(string sceneName)
        {
            World.UnloadScene();
            active = sceneName;
            Time.LevelLoaded();
            var handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> h in handlers.GetInvocationList())
            {
                try { h(GetActiveScene(), LoadSceneMode.Single); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>At the end of a frame: a LoadScene call takes effect, async loads advance a tenth.</summary>
        internal static void EndOfFrame()
        {
            if (pending != null)
            {
                var name = pending;
                pending = null;
                Load(name);
            }
            foreach (var op in loading.ToArray())
            {
                if (op.progress < 0.9f) op.progress = Mathf.Min(0.9f, op.progress + 0.1f);
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    op.progress = 1f;
                    op.isDone = true;
                    Load(op.scene);
                }
            }
        }

        internal static void Reset()
        {
            loading.Clear();
            pending = null;
            active = "";
            sceneLoaded = null;
        }
    }
}
