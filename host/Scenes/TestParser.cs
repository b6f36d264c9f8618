using static Host.Build;

namespace Host
{
    /// <summary>
    /// Test scene: the tavern with TestParser beside its story controller (its EventController is
    /// filled with the scene's MainOrderEventController); call TestParser.StartEvent &lt;dialogue id&gt;.
    /// </summary>
    public static class TestParserScene
    {
        public static void Build()
        {
            TavernScene.Build();
            Add<TestParser>("Test Parser");
        }
    }
}
