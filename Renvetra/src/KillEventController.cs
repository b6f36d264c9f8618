/*
 * Runs a dialogue scene for a dungeon. StartEvent finds the floor's monster and its dialogue,
 * parses it into lines and shows the first one with animated text. When the text finishes,
 * TextAnimator's OnTextFinished shows the Next button. NextDialogue then advances, or finishes
 * once the lines run out, and FinishEvent unsubscribes and raises OnEventFinished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class KillEventController : MonoBehaviour
{
    public CharacterAnimator PlayerAnimator;
    public CharacterAnimator FairyAnimator;
    public Text DialogueText;
    public GameObject NextButton;
    public GameObject SkipButton;
    public TextAnimator TextAnimator;

    private List<ParsedDialogue> _dialogues;

    private int _index;

    public UnityAction OnEventFinished = delegate { };

    public void StartEvent(int dungeonId)
    {
        PlayerAnimator.AnimateIdle();
        FairyAnimator.AnimateIdle();


        var dungeon = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
        var monster = GameDataInitiator.Instance.MonsterList.Monsters[dungeon.MonsterId];
        var raw = GameDataInitiator.Instance.DialogueList.Dialogues[monster.ProcessDialogueId];
        _dialogues = DialogueParser.ParseDialogue(raw.Chat);        
        _index = 0;
        // Each StartEvent adds this handler and only FinishEvent removes it, so every start must
        // be paired with a finish.
        TextAnimator.OnTextFinished += EnableNext;

        SetDialogue();
    }

    private void SetDialogue()
    {
        SkipButton.SetActive(true);
        // _index must be in range, so a dialogue that parses to no lines throws here.
        var dialogue = _dialogues[_index];
        DialogueText.text = dialogue.Text;
        TextAnimator.AnimateText(DialogueText);
    }

    public void FinishEvent()
    {
        TextAnimator.OnTextFinished -= EnableNext;
        OnEventFinished.Invoke();
    }

    public void EnableNext()
    {
        NextButton.SetActive(true);
        SkipButton.SetActive(false);
    }

    public void NextDialogue()
    {
        _index++;
        NextButton.SetActive(false);
        // After the last line, _index equals Count and the event finishes.
        if (_index >= _dialogues.Count)
        {
            FinishEvent();
        }
        else
        {
            SetDialogue();
        }
    }

    /// <summary>
    /// Calls SetDialogue again for the same _index, so the current line is set and handed to
    /// TextAnimator again rather than advanced.
    /// </summary>
    public void SkipText()
    {
        SetDialogue();
    }
}
