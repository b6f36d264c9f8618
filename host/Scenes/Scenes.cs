using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The build settings: every scene, one line each in build order (the first one starts the
    /// game), then every prefab Resources.Load finds, one line each:
    ///     SceneManager.Define("Kitchen", KitchenScene.Build);   // host/Scenes/Kitchen.cs
    ///     Resources.Define("Tutorial/First Weapon", FirstWeaponPrefab.Build);   // returns its root
    /// A scene's Build makes its root objects (see Build.cs); what it leaves unset is filled as a
    /// scene file would fill it. A prefab's Build ends with Engine.FillSerializedFields(root) for
    /// the same.
    /// </summary>
    public static class Scenes
    {
        public static void Define()
        {
            SceneManager.Define("Boot", BootScene.Build);
            SceneManager.Define("Comic", ComicScene.Build);
            SceneManager.Define("Tavern", TavernScene.Build);
            TavernScene.DefinePrefabs();
            SceneManager.Define("FloorSelection", FloorSelectionScene.Build);
            SceneManager.Define("TutorialFloorSelection", FloorSelectionScene.Build);   // the same scene; its tutorial mode is the saved flags'
            SceneManager.Define("Dungeon", DungeonScene.Build);
            for (int id = 0; id < DungeonScene.Floors; id++) DungeonScene.DefineFloor(id);   // Dungeon/BG<id>, Dungeon/Monster<id>
            Resources.Define("Tutorial/Dungeon Tutorial", DungeonScene.Tutorial);
            SceneManager.Define("EventPage", EventPageScene.Build);
            SceneManager.Define("EventDungeon", EventDungeonScene.Build);
            MarketScene.Define();
            TestScenes.Define();   // host/Scenes/TestScenes.cs
            KitchenScene.Define();   // host/Scenes/Kitchen.cs
            OnyxExampleScene.Define();   // host/Scenes/OnyxExample.cs
        }
    }
}
