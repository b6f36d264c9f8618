/*
 * Runs a tavern customer's scripted conversation and the idle "tap to chat" mode around it.
 * StartEvent or StartEndEvent spawns the customer prefab, walks the player and fairy into place
 * and slides the letterbox bars in. When the fairy arrives, StartConversation and SetDialogue show
 * line _index. Each NextChat advances until the list runs out, then the bars slide out or the
 * customer walks off. TextAnimator's OnTextFinished drives both modes: it enables Next during a
 * scene and starts the tap bubble's three-second hide timer outside one. Shared fields such as
 * _index, _isEndEvent and _animator are set by the start methods before these callbacks read them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renvetra.Localize;

public class MainOrderEventController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy removes only its own component, not its GameObject.
    /// </summary>
    private static MainOrderEventController _instance;
    public static MainOrderEventController Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Starts as an empty delegate, so Invoke in both finish methods needs no null check.
    /// </summary>
    public UnityAction OnEventFinished = delegate { };

    public GameObject MainBubble;
    public GameObject NPCBubble;
    public GameObject StandByBubble;
    public GameObject UpperBlock;
    public GameObject BottomBlock;
    public GameObject NextButton;
    public GameObject SkipButton;
    public GameObject Parent;
    public GameObject KitchenButton;
    public GameObject NaviButton;
    /// <summary>
    /// ShowNPCDialog reads element 0, so this array must hold at least one entry.
    /// </summary>
    public GameObject[] NextIndicator;
    public Text MainText;
    public Text NPCText;
    public Text NameText;
    public PlayerController PlayerController;
    public FairyController FairyController;
    public StandByBubbleViewer StandByViewer;

    List<ParsedDialogue> _dialogues;
    string _tapDialogue;
    bool _isEventPlaying;
    int _index;
    int _dialogueId;
    string _npcName;
    string _fairyName = "Faery";
    int _customerId;
    bool _isNPCTalking;
    /// <summary>
    /// Selects the ending path in NextChat, AnimateOut and the voice choice; only FinishEndEvent
    /// clears it.
    /// </summary>
    bool _isEndEvent;
    /// <summary>
    /// Limits the customer's greeting or farewell clip to the first NPC line; StartConversation
    /// resets it.
    /// </summary>
    bool _hasNPCTalk;
    CharacterAnimator _animator;
    CharacterMover _mover;
    CharacterVoice _characterVoice;
    /// <summary>
    /// Handle of the pending hide timer; non-null means the tap bubble is open and counting down.
    /// </summary>
    Coroutine _disableNPCDialog;

    public bool IsEventPlaying
    {
        get { return _isEventPlaying; }
    }

    void Awake()
    {
        if (_instance == null)
        { 
            _instance = this;
        } 
        else
        {
            Debug.Log("Instance already exist, destroying object");
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static and drops its language handler.
        if(_instance == this)
        {
            _instance = null;
            Localize.OnLanguageChanged -= ChangeLanguage;
        }
    }

    void Start()
    {
        // StopTalkAnimation runs after every animated text, main bubble and tap bubble alike.
        TextAnimator.Instance.OnTextFinished += StopTalkAnimation;
        Localize.OnLanguageChanged += ChangeLanguage;
    }

    /// <summary>
    /// Places the customer idle at the parent's origin and makes it clickable, so taps open the tap
    /// bubble and each finished text restarts its hide timer.
    /// </summary>
    public void SetupCustomer(int customerId, int dialogueId, string tapChat)
    {
        _tapDialogue = tapChat;
        _customerId = customerId;
        _dialogueId = dialogueId;
        // The prefab path is built from the id, so id 3 loads "Customers/Tavern/Customer 3".
        GameObject myCustomer = Instantiate(Resources.Load("Customers/Tavern/Customer " + _customerId, typeof(GameObject))) as GameObject;
        myCustomer.transform.SetParent(Parent.transform, false);
        _animator = myCustomer.GetComponent<CharacterAnimator>();
        _animator.AnimateIdle();

        _mover = myCustomer.GetComponent<CharacterMover>();
        _mover.PlaceCharacterTo(Vector3.zero);
        _mover.IsClickable = true;

        _characterVoice = myCustomer.GetComponent<CharacterVoice>();

        _mover.OnCharacterClicked += ShowNPCDialog;
        TextAnimator.Instance.OnTextFinished += WaitDisableNPC;

        StandByViewer.SetIcon();
        StandByBubble.SetActive(true);
        KitchenButton.SetActive(true);
    }

    /// <summary>
    /// Keeps the fairy anchor's y and z but fixes x at -1.4 world units.
    /// </summary>
    public void MoveInFairy()
    {
        Vector3 destination = FairyController.FairyPosition.transform.position;
        destination.x = -1.4f;

        FairyController.FairyTimer.DisplayTimer(false);
        FairyController.AnimateWalk();
        // FairyIdleEvent removes itself on arrival, so a later move cannot restart the
        // conversation.
        FairyController.FairyMover.OnCharacterMoved += FairyIdleEvent;
        FairyController.FairyMover.MoveTo(destination);
    }
    /// <summary>
    /// On arrival, FairyIdle resumes either the rest countdown or the gold timer, depending on the
    /// fairy's state.
    /// </summary>
    public void ReturnFairy()
    {
        FairyController.AnimateWalk();
        FairyController.FairyMover.OnCharacterMoved += FairyIdle;
        FairyController.FairyMover.MoveTo(FairyController.FairyPosition.transform.position);
    }

    public void FairyIdle()
    {
        FairyController.FairyMover.OnCharacterMoved -= FairyIdle;
        FairyController.FairyMover.FaceLeft();
        FairyController.FairyMover.IsClickable = true;

        if (FairyController.MyFairy.IsResting())
        {
            FairyController.AnimateRest();
            FairyController.CountDown();
        }
            
        else
        {
            FairyController.AnimateIdle();
            FairyController.CountGoldTime();
        }
    }

    public void FairyIdleEvent()
    {
        FairyController.FairyMover.OnCharacterMoved -= FairyIdleEvent;
        FairyController.AnimateIdle();
        FairyController.FairyMover.FaceRight();
        StartConversation();
    }

    /// <summary>
    /// Stores the scene and resets _index before AnimateIn, because the fairy's arrival reads both.
    /// </summary>
    public void StartEvent(List<ParsedDialogue> dialogues, int customerId, int dialogueId, string tapChat)
    {
        _dialogues = dialogues;
        _customerId = customerId;
        _dialogueId = dialogueId;
        _tapDialogue = tapChat;
        _index = 0;
        _isEventPlaying = true;

        // The key name is built from the id (customer 7 gives "CUST_NAME_7"); Enum.Parse throws
        // ArgumentException if no such member exists.
        LocalizeKey keyForCustomer = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), "CUST_NAME_" + _customerId);
        _npcName = Localize.Get(keyForCustomer);

        LocalizeKey keyForFairy = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), "FAERY_NAME");
        _fairyName = Localize.Get(keyForFairy);

        NaviButton.SetActive(false);
        KitchenButton.SetActive(false);
        // The scene's lines show the Next controls; the tap bubble's hide timer waits for its end.
        TextAnimator.Instance.OnTextFinished -= WaitDisableNPC;
        TextAnimator.Instance.OnTextFinished += EnableNext;

        StandByViewer.SetIcon();

        AnimateIn();
    }

    /// <summary>
    /// Unlike StartEvent, spawns the customer already standing at the origin instead of walking in,
    /// and keeps the current _dialogueId and _tapDialogue.
    /// </summary>
    public void StartEndEvent(List<ParsedDialogue> dialogues, int customerId)
    {
        _dialogues = dialogues;
        _customerId = customerId;
        _index = 0;
        _isEventPlaying = true;
        _isEndEvent = true;

        LocalizeKey keyForCustomer = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), "CUST_NAME_" + _customerId);
        _npcName = Localize.Get(keyForCustomer);

        LocalizeKey keyForFairy = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), "FAERY_NAME");
        _fairyName = Localize.Get(keyForFairy);

        NaviButton.SetActive(false);
        KitchenButton.SetActive(false);
        TextAnimator.Instance.OnTextFinished -= WaitDisableNPC;
        TextAnimator.Instance.OnTextFinished += EnableNext;

        GameObject myCustomer = Instantiate(Resources.Load("Customers/Tavern/Customer " + _customerId, typeof(GameObject))) as GameObject;
        myCustomer.transform.SetParent(Parent.transform, false);
        _animator = myCustomer.GetComponent<CharacterAnimator>();
        _animator.AnimateIdle();

        _mover = myCustomer.GetComponent<CharacterMover>();
        _mover.PlaceCharacterTo(Vector3.zero);

        _characterVoice = myCustomer.GetComponent<CharacterVoice>();

        MoveInFairy();

        PlayerController.StopRandomMove();
        PlayerController.AnimateWalk();
        PlayerController.PlayerMover.MoveLocalTo(Vector3.zero);
        AnimateInBar();
    }

    /// <summary>
    /// Slides both bars to local y 0 over one linear second; AnimateOut reverses this to 160 and
    /// -160.
    /// </summary>
    void AnimateInBar()
    {
        UpperBlock.transform.DOLocalMoveY(0, 1).SetEase(Ease.Linear);
        BottomBlock.transform.DOLocalMoveY(0, 1).SetEase(Ease.Linear);
    }

    /// <summary>
    /// The conversation waits only for the fairy's arrival, not for the customer's or player's
    /// walk.
    /// </summary>
    void AnimateIn()
    {
        GameObject myCustomer = Instantiate(Resources.Load("Customers/Tavern/Customer " + _customerId, typeof(GameObject))) as GameObject;
        myCustomer.transform.SetParent(Parent.transform, false);
        _animator = myCustomer.GetComponent<CharacterAnimator>();
        _animator.AnimateWalk();

        _mover = myCustomer.GetComponent<CharacterMover>();
        _mover.MoveLocalTo(Vector3.zero);

        _characterVoice = myCustomer.GetComponent<CharacterVoice>();

        PlayerController.StopRandomMove();
        PlayerController.AnimateWalk();
        PlayerController.PlayerMover.MoveLocalTo(Vector3.zero);

        MoveInFairy();
        AnimateInBar();
    }

    void AnimateOut()
    {
        UpperBlock.transform.DOLocalMoveY(160, 1).SetEase(Ease.Linear);
        if (!_isEndEvent)
        {
            // Only the bottom tween gets the completion callback; both tweens run one linear
            // second, so it fires once both have finished.
            BottomBlock.transform.DOLocalMoveY(-160, 1).SetEase(Ease.Linear).OnComplete(FinishEvent);    
        }
        else
        {
            BottomBlock.transform.DOLocalMoveY(-160, 1).SetEase(Ease.Linear).OnComplete(FinishEndEvent);
        }
        
    }

    void StartConversation()
    {
        // Forces the customer to idle even if its walk has not ended, and faces the player toward
        // it.
        _animator.AnimateIdle();
        PlayerController.PlayerMover.FaceRight();
        _hasNPCTalk = false;
        SetDialogue();
    }

    /// <summary>
    /// With three lines, _index goes 0, 1, 2, then 3; at 3 it is at least Count, so the closing
    /// runs.
    /// </summary>
    public void NextChat()
    {
        _index += 1;
        NextButton.SetActive(false);
        for (var i = 0; i < NextIndicator.Length; i++)
            NextIndicator[i].SetActive(false);

        if (_index >= _dialogues.Count)
        {
            ReturnFairy();
            if (!_isEndEvent)
            {
                MainBubble.SetActive(false);
                NPCBubble.SetActive(false);
                StandByBubble.SetActive(false);
                AnimateOut();
            }
            else
            {
                MainBubble.SetActive(false);
                NPCBubble.SetActive(false);
                StandByBubble.SetActive(false);
                // The bars slide out only after the customer's walk-off ends, through
                // MoveOutCustomer.
                MoveOutCustomer();
            }
        }
        else
        {
            SetDialogue();
        }
    }

    /// <summary>
    /// A line whose Id is neither Npc nor Fairy keeps the previous name, colour and talk state.
    /// </summary>
    void SetDialogue()
    {
        SkipButton.SetActive(true);
        var dialogue = _dialogues[_index];
        if (!MainBubble.activeSelf)
            MainBubble.SetActive(true);

        if (dialogue.Id == Constant.ChatType.Npc)
        {
            // Blue (30, 144, 255) marks the customer's name; orange (255, 140, 0) marks the
            // fairy's.
            NameText.color = new Color(30.0f/255.0f, 144.0f/255.0f, 255.0f/255.0f);
            NameText.text = _npcName;
            _isNPCTalking = true;
            _animator.AnimateTalk(); 

            if (_characterVoice != null && !_hasNPCTalk)
            {
                // Ending scenes use the farewell clip; other scenes use the greeting clip.
                if (_isEndEvent)
                {
                    SoundManager.Instance.PlayVoice(_characterVoice.EndClip);
                }
                else
                {
                    SoundManager.Instance.PlayVoice(_characterVoice.StartClip);
                }

                _hasNPCTalk = true;
            }
        }   
        else if(dialogue.Id == Constant.ChatType.Fairy)
        {
            NameText.color = new Color(255.0f/255.0f, 140.0f/255.0f, 0f);
            NameText.text = _fairyName;
        }

        MainText.text = dialogue.Text;
        // When the animation finishes, OnTextFinished calls EnableNext and StopTalkAnimation.
        TextAnimator.Instance.AnimateText(MainText);
    }

    /// <summary>
    /// Switches back to tap mode by restoring the click handler and swapping EnableNext for
    /// WaitDisableNPC on OnTextFinished.
    /// </summary>
    void FinishEvent()
    {
        _isEventPlaying = false;
        _mover.IsClickable = true;
        _mover.OnCharacterClicked += ShowNPCDialog;
        TextAnimator.Instance.OnTextFinished -= EnableNext;
        TextAnimator.Instance.OnTextFinished += WaitDisableNPC;
        PlayerController.StartMove();
        OnEventFinished.Invoke();
        SkipButton.SetActive(false);
        NaviButton.SetActive(true);
        KitchenButton.SetActive(true);
        StandByBubble.SetActive(true);
    }

    /// <summary>
    /// The customer has been destroyed, so no click handler is restored; clearing _isEndEvent lets
    /// the next StartEvent take the normal path.
    /// </summary>
    void FinishEndEvent()
    {
        _isEventPlaying = false;
        _isEndEvent = false;
        TextAnimator.Instance.OnTextFinished -= EnableNext;
        PlayerController.StartMove();
        OnEventFinished.Invoke();
        SkipButton.SetActive(false);
        NaviButton.SetActive(true);
        KitchenButton.SetActive(true);
    }

    /// <summary>
    /// A tap acts as a toggle: with a hide timer pending it closes the bubble at once; otherwise it
    /// shows the tap line and plays the tap clip.
    /// </summary>
    public void ShowNPCDialog()
    {
        // Element 0 stands for the whole set; when it is off the others are left as they are.
        if (NextIndicator[0].activeSelf)
        {
            for (var i = 0; i < NextIndicator.Length; i++)
                NextIndicator[i].SetActive(false);
        }

        if (_disableNPCDialog != null)
        {
            StopCoroutine(_disableNPCDialog);
            _disableNPCDialog = null;
            NPCBubble.SetActive(false);
            StandByBubble.SetActive(true);
            return;
        }

        NPCText.text = _tapDialogue;
        NPCBubble.SetActive(true);
        StandByBubble.SetActive(false);
        _isNPCTalking = true;
        _animator.AnimateTalk();
        TextAnimator.Instance.AnimateText(NPCText);

        if (_characterVoice != null)
        {
            SoundManager.Instance.PlayVoice(_characterVoice.TapClip);
        }
    }

    /// <summary>
    /// Restarts the countdown, so only one hide is ever pending and the bubble stays three seconds
    /// after the latest text.
    /// </summary>
    public void WaitDisableNPC()
    {
        if (_disableNPCDialog != null)
        {
            StopCoroutine(_disableNPCDialog);
            _disableNPCDialog = null;
        }

        _disableNPCDialog = StartCoroutine(DisableNPCDialog());
    }

    IEnumerator DisableNPCDialog()
    {
        yield return new WaitForSeconds(3f);
        NPCBubble.SetActive(false);
        StandByBubble.SetActive(true);
        _disableNPCDialog = null;
    }

    /// <summary>
    /// Skip and Next never show together; SetDialogue turns Skip back on for each new line.
    /// </summary>
    void EnableNext()
    {
        NextButton.SetActive(true);
        SkipButton.SetActive(false);
        for (var i = 0; i < NextIndicator.Length; i++)
            NextIndicator[i].SetActive(true);
    }

    void StopTalkAnimation()
    {
        // Once a customer line has set this flag, every later text finish returns the customer to
        // idle.
        if (!_isNPCTalking)
            return;

        _animator.AnimateIdle();
    }

    /// <summary>
    /// Calls SetDialogue again with the same _index, restarting the current line without advancing;
    /// _hasNPCTalk keeps the voice from replaying.
    /// </summary>
    public void SkipText()
    {
        SetDialogue();
    }

    /// <summary>
    /// Walks to local (6, 0); on arrival AnimateOut starts the bars, which ends in FinishEndEvent,
    /// and DestroyCustomer removes the customer.
    /// </summary>
    void MoveOutCustomer()
    {
        _animator.AnimateWalk();
        _mover.OnCharacterMoved += AnimateOut;
        _mover.OnCharacterMoved += DestroyCustomer;
        _mover.MoveLocalTo(new Vector3(6, 0));
    }

    void DestroyCustomer()
    {
        // Destroys the mover's whole GameObject, so the customer is gone after an ending scene.
        Destroy(_mover.gameObject);
    }

    /// <summary>
    /// Refreshes only the tap line (dialogue 12 uses "DIALOGUE_TAP_12"); the names are read once,
    /// when an event starts.
    /// </summary>
    void ChangeLanguage()
    {
        LocalizeKey key = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), "DIALOGUE_TAP_" + _dialogueId);
        _tapDialogue = Localize.Get(key);
    }
}
