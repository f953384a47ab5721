// Stands in for UnityEngine.SceneManagement: SceneManager, Scene and LoadSceneMode over the host's scene table (Engine.registerScene).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_name;
        internal int m_handle;
        public string name { get { return m_name; } }
    }

    public static class SceneManager
    {
        static Scene s_active;
        static int s_loads;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = null;
            op = new AsyncOperation(() =>
            {
                if (!op.allowSceneActivation) return false;
                Engine.loadScene(sceneName, mode);
                return true;
            });
            return op;
        }

        internal static Scene setActive(string name)
        {
            s_active = new Scene { m_name = name, m_handle = ++s_loads };
            return s_active;
        }
        internal static void fireLoaded(Scene scene, LoadSceneMode mode)
        {
            try { sceneLoaded?.Invoke(scene, mode); } catch (Exception e) { Debug.LogException(e); }
        }
        internal static void reset()
        {
            s_active = default(Scene);
            sceneLoaded = null;
        }
    }
}
