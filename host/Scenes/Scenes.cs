using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The build settings: every scene, one line each in build order (the first one starts the
    /// game), then every prefab Resources.Load finds, one line each. Each scene or prefab is
    /// defined in its own file beside this one.
    /// </summary>
    public static class Scenes
    {
        public static void Define()
        {
            SceneManager.Define("Boot", BootScene.Build);
            SceneManager.Define("Comic", ComicScene.Build);
            SceneManager.Define("Tavern", TavernScene.Build);
        }
    }
}
