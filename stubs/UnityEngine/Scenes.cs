// Stand-in for Unity's UnityEngine.SceneManagement: scenes the host defines, loaded at the end of the frame as Unity does.
//
// Stand-in only: SceneManager.Define(sceneName, build) says what a scene holds; build creates its root objects and
// components (they get no Awake/OnEnable while it runs). Then the scene's null serialized references are filled
// (see Engine.FillSerializedFields), Awake/OnEnable run for active objects, sceneLoaded fires, and Start comes before
// each component's first Update. Build indices follow the order of Define calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        public string Name;
    }

    public struct Scene
    {
        internal SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name { get { return m_Data == null ? null : m_Data.Name; } }
        public GameObject[] GetRootGameObjects() { return SceneManager.Roots(m_Data).ToArray(); }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> s_Definitions = new List<KeyValuePair<string, Action>>();
        internal static readonly SceneData s_DontDestroy = new SceneData { Name = "DontDestroyOnLoad" };
        internal static SceneData s_Active = new SceneData { Name = "" };
        static int s_Pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void Define(string sceneName, Action build)
        {
            int i = IndexOf(sceneName);
            if (i >= 0) s_Definitions[i] = new KeyValuePair<string, Action>(sceneName, build);
            else s_Definitions.Add(new KeyValuePair<string, Action>(sceneName, build));
        }

        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static void LoadScene(string sceneName)
        {
            int i = IndexOf(sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else s_Pending = i;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Definitions.Count) Debug.LogError("Cannot load scene: invalid build index " + sceneBuildIndex);
            else s_Pending = sceneBuildIndex;
        }

        static int IndexOf(string sceneName) { return s_Definitions.FindIndex(d => d.Key == sceneName); }

        internal static List<GameObject> Roots(SceneData scene)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Engine.s_Live)
                if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null) && go.m_Scene == scene) roots.Add(go);
            return roots;
        }

        // End of frame: destroy what is not DontDestroyOnLoad, then build the new scene.
        internal static void LoadPending()
        {
            if (s_Pending < 0) return;
            KeyValuePair<string, Action> definition = s_Definitions[s_Pending];
            SceneData scene = new SceneData { Name = definition.Key };
            s_Pending = -1;
            foreach (GameObject go in Engine.s_Live.ToArray())
                if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null) && go.m_Scene != s_DontDestroy) Engine.DestroyNow(go);
            s_Active = scene;
            List<GameObject> roots;
            Engine.s_Deserializing++;
            try
            {
                try
                {
                    definition.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                roots = Roots(scene);
                Serialization.Wire(roots);
            }
            finally
            {
                Engine.s_Deserializing--;
            }
            foreach (GameObject go in roots) Engine.Awaken(go);
            if (sceneLoaded != null)
                try
                {
                    sceneLoaded(new Scene(scene), LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            // What Awake destroyed (a duplicate singleton, say) is gone before the next frame's Start.
            Engine.RunDestroys();
        }

        internal static void ResetScenes()
        {
            s_Active = new SceneData { Name = "" };
            s_Pending = -1;
            sceneLoaded = null;
        }
    }
}
