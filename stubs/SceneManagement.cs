// Stand-in for the Unity engine (no registry serves it): scenes, registered by the host in build order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are queued by LoadScene and built later by Load from the builders registered in build
    /// order.
    /// </summary>
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public class Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static List<Tuple<string, Action>> registered = new List<Tuple<string, Action>>();
        internal static List<Tuple<string, LoadSceneMode>> pending = new List<Tuple<string, LoadSceneMode>>();
        internal static List<Scene> loaded = new List<Scene>();
        internal static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset()
        {
            registered.Clear();
            pending.Clear();
            loaded.Clear();
            active = null;
            sceneLoaded = null;
        }

        /// <summary>Loads at the next frame: the builder, Awake of its objects, sceneLoaded, then Start.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            pending.Add(Tuple.Create(sceneName, mode));
        }

        internal static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                loaded.ToList().ForEach(UnloadSceneAsync);
            }
            int index = registered.FindIndex(r => r.Item1 == sceneName);
            Scene scene = new Scene { name = sceneName, buildIndex = index };
            loaded.Add(scene);
            active = active ?? scene;
            Engine.building = scene;
            registered[index].Item2();
            Engine.building = null;
            foreach (GameObject go in Engine.objects.Where(o => o.scene == scene && o.transform.parent == null).ToList())
            {
                Engine.Wake(go);
            }
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, mode);
            }
        }

        /// <summary>Destroys the scene's objects.</summary>
        public static void UnloadSceneAsync(Scene scene)
        {
            loaded.Remove(scene);
            foreach (GameObject go in Engine.objects.Where(o => o.scene == scene).ToList())
            {
                Engine.DestroyNow(go);
            }
            if (active == scene)
            {
                active = loaded.FirstOrDefault();
            }
        }

        /// <summary>
        /// There is no check that the scene is loaded and no bool result here, unlike Unity.
        /// </summary>
        public static void SetActiveScene(Scene scene) { active = scene; }
        public static Scene GetActiveScene() { return active; }
        /// <summary>
        /// A name that isn't loaded gives null here, unlike Unity, which returns an invalid Scene.
        /// </summary>
        public static Scene GetSceneByName(string name) { return loaded.LastOrDefault(s => s.name == name); }
    }
}
