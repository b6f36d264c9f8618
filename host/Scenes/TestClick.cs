using UnityEngine;
using UnityEngine.EventSystems;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Test scene: two stacked TestClick cards and a screen-wide touch area bound to Click; a touch
    /// reaches every card under it (touch Touch Area, Card 1, Card 2).
    /// </summary>
    public static class TestClickScene
    {
        public static void Build()
        {
            Add<EventSystem>("EventSystem");
            GameObject canvas = Object("Canvas");
            TestClick[] cards = new TestClick[2];
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i] = Add<TestClick>("Card " + (i + 1), canvas);
                cards[i].id = i + 1;
                Text("Label", cards[i].gameObject, "Card " + (i + 1));
            }
            Button("Touch Area", canvas, cards[0], "Click");
        }
    }
}
