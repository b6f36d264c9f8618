using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The test scenes the code keeps for its developers; none is reached from the game, so the
    /// host opens them by name (load Test Notif).
    /// </summary>
    public static class TestScenes
    {
        public static void Define()
        {
            SceneManager.Define("Test Notif", TestNotifScene.Build);
            SceneManager.Define("Test Dialogue", TestDialogueScene.Build);
            SceneManager.Define("Test Parser", TestParserScene.Build);
            SceneManager.Define("Test Cheat", TestCheatScene.Build);
            SceneManager.Define("Test Click", TestClickScene.Build);
            SceneManager.Define("Test Container", TestContainerScene.Build);
            SceneManager.Define("Test 3D", Test3DScene.Build);
            SceneManager.Define("Log Console", LogConsoleScene.Build);
        }
    }
}
