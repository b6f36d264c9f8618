using static Host.Build;

namespace Host
{
    /// <summary>
    /// Test scene: the in-game log console, ReporterGUI beside the Reporter it draws.
    /// </summary>
    public static class LogConsoleScene
    {
        public static void Build()
        {
            Add<Reporter>("Reporter").gameObject.AddComponent<ReporterGUI>();
        }
    }
}
