// Stand-in for Unity's SceneManager: a scene is a builder the host registers by name (SceneManager.Register).
// Loading one, in the next frame as in Unity, destroys every root object not kept by DontDestroyOnLoad and runs
// the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void Register(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            bool loaded = false;
            EngineHost.Post(() =>
            {
                foreach (GameObject root in EngineHost.Roots) if (!root.dontDestroy) Object.DestroyImmediate(root);
                Time.timeSinceLevelLoad = 0f;
                build();
                loaded = true;
            });
            return new AsyncOperation { doneWhen = () => loaded };
        }
    }
}
