using static Host.Build;

namespace Host
{
    /// <summary>
    /// Test scene: TestCheat's ObscuredPrefs JSON round trip runs in its Start.
    /// </summary>
    public static class TestCheatScene
    {
        public static void Build()
        {
            Add<TestCheat>("Test Cheat");
        }
    }
}
