/*
 * Parses the chat of the dialogue with the given id and passes the result to the event
 * controller's StartEvent, with zeros and an empty string.
 */
using UnityEngine;

public class TestParser : MonoBehaviour
{
    public MainOrderEventController EventController;

    public void StartEvent(int dialogueId)
    {
        var result = DialogueParser.ParseDialogue(GameDataInitiator.Instance.DialogueList.Dialogues[dialogueId].Chat);
        EventController.StartEvent(result, 0, 0, string.Empty);
    }
}
