/*
 * Builds the dialogue test scene with the Build helpers and fills TestDialogue's fields: the
 * letterbox bars, two hidden speech bubbles with their texts, hidden Next and Skip buttons bound
 * to TestDialogue, and a container of entry buttons that each call their own Click.
 */
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Test scene: one button per main-order dialogue id (four orders, four dialogues each); the
    /// chosen one plays between the letterbox bars, Next and Skip as in the tavern's story.
    /// </summary>
    public static class TestDialogueScene
    {
        public static void Build()
        {
            Add<TextAnimator>("Text Animator");
            GameObject canvas = Object("Canvas");
            TestDialogue test = Add<TestDialogue>("Test Dialogue", canvas);
            test.UpperBlock = Object("Upper Block", canvas);
            test.BottomBlock = Object("Bottom Block", canvas);

            // Passing false makes the bubble start inactive.
            test.NPCBubble = Object("NPC Bubble", canvas, false);
            test.NPCText = Text("Text", test.NPCBubble);
            test.PlayerBubble = Object("Player Bubble", canvas, false);
            test.PlayerText = Text("Text", test.PlayerBubble);
            test.NextButton = Button("Next", canvas, test, "NextChat", "Next").gameObject;
            // Button gives the component, so its GameObject is stored and then hidden.
            test.NextButton.SetActive(false);
            test.SkipButton = Button("Skip", canvas, test, "SkipText", "Skip").gameObject;
            test.SkipButton.SetActive(false);

            test.ButtonContainer = Object("Dialogues", canvas);
            // The array length alone sets how many entries are built: 16 is four orders times four
            // dialogues.
            test.Dialogues = new TestDialogueButton[16];
            for (int i = 0; i < test.Dialogues.Length; i++)
            {
                TestDialogueButton dialogue = Add<TestDialogueButton>("Dialogue " + (i + 1), test.ButtonContainer);
                dialogue.IDText = Text("ID", dialogue.gameObject);
                Button("Play", dialogue.gameObject, dialogue, "Click");
                test.Dialogues[i] = dialogue;
            }
        }
    }
}
