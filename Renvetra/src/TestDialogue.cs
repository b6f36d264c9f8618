/*
 * Drives a test dialogue scene. Start binds each TestDialogueButton to a dialogue id taken from
 * the main orders, and a click parses that dialogue and plays it line by line. Playback slides two
 * bars in and shows each parsed line in the NPC or player bubble through TextAnimator. It shows
 * the Next button only when the finish callback arrives. NextChat advances the index; after the
 * last line the bars slide out and FinishEvent restores the button list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TestDialogue : MonoBehaviour
{
    public GameObject PlayerBubble;
    public GameObject NPCBubble;
    public GameObject UpperBlock;
    public GameObject BottomBlock;
    public GameObject NextButton;
    public GameObject SkipButton;

    public GameObject Parent;
    public GameObject ButtonContainer;

    public TestDialogueButton[] Dialogues;

    public Text PlayerText;
    public Text NPCText;

    private List<ParsedDialogue> _dialogues;
    private string _tapDialogue;

    private bool _isEventPlaying;

    private int _index;
    private bool _isNPCTalking;

    public bool IsEventPlaying { get { return _isEventPlaying; } }

    private void Start()
    {
        for (int i = 0; i < Dialogues.Length; i++)
        {
            Dialogues[i].OnClicked += StartEventTest;
        }


        // Each main order yields four ids in the order dialog, end, final and final end, following
        // the dictionary's key enumeration; three orders give twelve ids.
        List<int> dialogueIds = new List<int>();
        foreach (int key in GameDataInitiator.Instance.OrderList.MainOrders.Keys)
        {
            Order order = GameDataInitiator.Instance.OrderList.MainOrders[key];
            dialogueIds.Add(order.DialogId);
            dialogueIds.Add(order.EndDialogId);
            dialogueIds.Add(order.FinalDialogId);
            dialogueIds.Add(order.FinalEndDialogId);
        }

        // Buttons beyond the collected ids are hidden, so twelve ids and fifteen buttons leave the
        // last three inactive. Ids beyond the button count get no button.
        for (int i = 0; i < Dialogues.Length; i++)
        {
            if (i < dialogueIds.Count)
            {
                Dialogues[i].Id = dialogueIds[i];
                Dialogues[i].IDText.text = "ID: " + dialogueIds[i];
            }
            else
            {
                Dialogues[i].gameObject.SetActive(false);
            }
        }
    }

    private void StartEventTest(int dialogueId)
    {
        // An id missing from the dialogue table is ignored, and the button list stays visible.
        if (!GameDataInitiator.Instance.DialogueList.Dialogues.ContainsKey(dialogueId))
        {
            return;
        }

        ButtonContainer.SetActive(false);
        var dialogue = GameDataInitiator.Instance.DialogueList.Dialogues[dialogueId];
        var result = DialogueParser.ParseDialogue(dialogue.Chat);
        StartEvent(result, dialogue.TapChat);
    }


    public void StartEvent(List<ParsedDialogue> dialogues, string tapChat)
    {
        _dialogues = dialogues;
        _tapDialogue = tapChat;
        _index = 0;
        _isEventPlaying = true;
        // FinishEvent removes it again when the bars have slid out.
        TextAnimator.Instance.OnTextFinished += EnableNext;

        AnimateIn();
    }

    private void AnimateInBar()
    {
        // Bars move to local Y 0 over one second, and the conversation starts at once rather than
        // after the tween.
        UpperBlock.transform.DOLocalMoveY(0, 1).SetEase(Ease.Linear);
        BottomBlock.transform.DOLocalMoveY(0, 1).SetEase(Ease.Linear);

        StartConversation();
    }

    private void AnimateIn()
    {
        AnimateInBar();
    }

    private void AnimateOut()
    {
        UpperBlock.transform.DOLocalMoveY(160, 1).SetEase(Ease.Linear);
        // Only the bottom tween carries the completion callback, so FinishEvent runs once, when
        // both one-second tweens have finished.
        BottomBlock.transform.DOLocalMoveY(-160, 1).SetEase(Ease.Linear).OnComplete(FinishEvent);
    }

    private void StartConversation()
    {
        SetDialogue();
    }

    public void NextChat()
    {
        _index++;
        NextButton.SetActive(false);
        // Passing the end of the list hides both bubbles before the bars slide out.
        if (_index >= _dialogues.Count)
        {
            PlayerBubble.SetActive(false);
            NPCBubble.SetActive(false);
            AnimateOut();
        }
        else
        {
            SetDialogue();
        }

    }


    private void SetDialogue()
    {
        SkipButton.SetActive(true);

        var dialogue = _dialogues[_index];
        // A line whose Id matches neither chat type shows nothing and starts no text animation, so
        // no finish callback arrives to enable Next.
        if (dialogue.Id == Constant.ChatType.Npc)
        {
            NPCText.text = dialogue.Text;
            PlayerBubble.SetActive(false);
            NPCBubble.SetActive(true);
            _isNPCTalking = true;
            TextAnimator.Instance.AnimateText(NPCText);
        }
        else if (dialogue.Id == Constant.ChatType.Player)
        {
            PlayerText.text = dialogue.Text;
            PlayerBubble.SetActive(true);
            NPCBubble.SetActive(false);
            TextAnimator.Instance.AnimateText(PlayerText);
        }
    }

    private void FinishEvent()
    {
        TextAnimator.Instance.OnTextFinished -= EnableNext;
        _isEventPlaying = false;
        SkipButton.SetActive(false);
        ButtonContainer.SetActive(true);
    }

    private void ShowNPCDialog()
    {
        NPCText.text = _tapDialogue;
        NPCBubble.SetActive(true);
        _isNPCTalking = true;
        TextAnimator.Instance.AnimateText(NPCText);
    }

    private void EnableNext()
    {
        NextButton.SetActive(true);
        SkipButton.SetActive(false);
    }

    /// <summary>
    /// While typing runs, AnimateText stops it and raises OnTextFinished. SetDialogue has already
    /// written the full line, so the text appears complete and EnableNext swaps Skip for Next.
    /// </summary>
    public void SkipText()
    {
        SetDialogue();
    }

}
