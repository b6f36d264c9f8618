using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Test scene: a page of three items; Expand adds a copy of the page under the same parent.
    /// </summary>
    public static class TestContainerScene
    {
        public static void Build()
        {
            GameObject canvas = Object("Canvas");
            TestContainer container = Add<TestContainer>("Test Container", canvas);
            container.ItemParent = Object("Pages", canvas);
            container.ItemList = Object("Page", container.ItemParent);
            container.TestItems = new TestItem[3];
            for (int i = 0; i < container.TestItems.Length; i++)
            {
                container.TestItems[i] = Add<TestItem>("Item " + (i + 1), container.ItemList);
                Text("Label", container.TestItems[i].gameObject, "Item " + (i + 1));
            }
            Button("Expand", canvas, container, "Expand", "Expand");
        }
    }
}
