// Stand-in for UnityEngine.SceneManagement (no Unity here): a scene is a JSON data file; loading destroys every root not kept by DontDestroyOnLoad and builds the new one.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return !string.IsNullOrEmpty(name); } }
        public bool IsValid() { return isLoaded; }
    }

    public static class SceneManager
    {
        static Scene active;
        static string pendingName;
        static AsyncOperation pendingOperation;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static int sceneCountInBuildSettings { get { return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.json").Length : 0; } }

        static string Folder { get { return Path.Combine(Host.DataRoot ?? AppContext.BaseDirectory, "Scenes"); } }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName); }

        // The scene is built at the end of the frame, as Unity builds it while the frame goes on.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!File.Exists(Path.Combine(Folder, sceneName + ".json")))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the data folder " + Folder);
                return null;
            }
            pendingName = sceneName;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>
        /// The mode is ignored, so an Additive load replaces every root like Single, unlike Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }

        internal static void LoadPending()
        {
            if (pendingName == null) return;
            string name = pendingName;
            AsyncOperation op = pendingOperation;
            pendingName = null;
            pendingOperation = null;
            Engine.DestroyForSceneLoad();
            List<GameObject> roots = Loader.BuildScene(Path.Combine(Folder, name + ".json"));
            // The build index is always 0 here; Unity gives the scene's index in the build
            // settings.
            active = new Scene { name = name, buildIndex = 0 };
            Time.levelLoadTime = Time.time;
            Engine.LivenScene(roots);
            op.Finish();
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            pendingName = null;
            pendingOperation = null;
            active = new Scene();
        }
    }
}
