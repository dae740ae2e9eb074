// Stand-in for Unity's scene loading (UnityEngine.SceneManagement) and AsyncOperation.
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;
        internal string sceneName;
        public bool allowSceneActivation = true;
        public float progress { get { return progressValue; } }
        public virtual bool isDone { get { return done; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string sceneName)
        {
            Engine.loads.Add(new AsyncOperation { sceneName = sceneName, progressValue = 0.9f });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            Engine.loads.Add(op);
            return op;
        }

        internal static void Activate(string name)
        {
            active = name;
            // This stub always reports LoadSceneMode.Single, while Unity passes the mode the scene
            // was actually loaded with.
            sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = "";
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Assertions
{
    // src only names this namespace in a using line.
    public static class Assert { }
}
