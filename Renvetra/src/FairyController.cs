/*
 * Runs one fairy character through a send-and-return cycle. A tap sends it out, it walks back at
 * half speed, plays a drop animation, has its model create ingredients, and then rests under a
 * cooldown timer. Start subscribes handlers to the mover, the gift list, the timer, the skin data
 * and the Spine animation state, so most work happens in callbacks; the gold countdown in Update
 * is the exception. Each animation name is built from a prefix, an action suffix, an optional gold
 * suffix and a skin suffix, and it has to match the skeleton's animation names exactly. Once the
 * model's gold waiting time reaches zero, the fairy switches to gold animations and its next
 * errand yields golden ingredients.
 */
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;


public class FairyController : MonoBehaviour {
    private static FairyController _instance;
    /// <summary>
    /// The getter only logs when no instance has registered and then returns null, so callers must
    /// handle a null result.
    /// </summary>
    public static FairyController Instance {
        get {
            if (_instance == null) {
                Debug.Log("FairyController is not init");
            }

            return _instance;
        }
    }

    public Fairy MyFairy;
    public CharacterMover FairyMover;
    public SkeletonAnimation FairyAnimator;

    public AudioClip GoldClip;
    public AudioClip NormalClip;
    public AudioClip RestClip;
    public GameObject FairyPosition;
    public TimerViewer FairyTimer;

    public GiftListController GiftVisual;

    public float FairySpeed = 5;
    public string AnimationPrefix = "c_fairy";
    public string IdleSuffix = "_idle";
    public string WalkSuffix = "_go";
    public string RestSuffix = "_rest";
    public string DropSuffix = "_drop";
    public string GoldSuffix = "_gold";
    public string[] FairySkinSuffix = { string.Empty, "_c1", "_c2", "_c3" };

    private bool _isGold;
    private bool _isWaitingGold;
    /// <summary>
    /// Records whether the fairy left in the gold state. AnimateDrop clears _isGold before
    /// WaitFairyDrop chooses which ingredients to create, so WaitFairyDrop reads this flag instead.
    /// </summary>
    private bool _isNormalWhenSent = true;

    private int _currentSkin;

    private bool _hasCompleteTutorial = true;

    /// <summary>
    /// Seconds left before the fairy turns gold. Update counts it down, and CountGoldTime or a
    /// resume from pause reloads it from the model.
    /// </summary>
    private float _goldWaitingTime;

    /// <summary>
    /// Destroy(this) removes only this component, so a duplicate's GameObject and its other
    /// components remain in the scene.
    /// </summary>
    private void Awake() {
        if (_instance == null) {
            _instance = this;
        } else {
            Debug.Log("Object already exist");
            Destroy(this);
        }
    }

    private void OnDestroy() {
        // The identity check stops a destroyed duplicate from clearing the live instance.
        if (_instance == this) {
            _instance = null;
        }
    }


    // Use this for initialization
    private void Start() {
        MyFairy.OnGiftChanged += GiftVisual.RefreshGifts;
        MyFairy.OnGiftAdded += GiftVisual.AddGift;
        MyFairy.Init();

        FairyMover.OnCharacterMovedOut += MoveInFairy;
        FairyMover.OnCharacterClicked += SendFairy;

        GiftVisual.OnGiftRemoved += GetGift;
        FairyMover.OnCharacterMovedIn += AnimateDrop;
        // AnimateDrop is subscribed before GenerateIngredient, so _isGold is already cleared when
        // the ingredient coroutine starts.
        FairyMover.OnCharacterMovedIn += GenerateIngredient;

        FairyTimer.OnTimerFinished += DisableTimer;

        // Skin ids are offset by one so that index 0 of FairySkinSuffix, which has no suffix, is
        // reachable. EquippedSkin 0 picks "_c1" and 2 picks "_c3".
        _currentSkin = PlayerDataController.Instance.Skin.EquippedSkin + 1;

        AnimateIdle();

        PlayerDataController.Instance.Skin.OnSkinChanged += ChangeFairySkin;

        // Complete fires whenever any animation finishes a loop, so ResetDropAnimation filters by
        // animation name.
        FairyAnimator.state.Complete += ResetDropAnimation;

        // A fairy that was resting when the scene loaded resumes its cooldown timer. Otherwise the
        // gold countdown starts at once, and DisableTimer starts it again after each rest.
        if (MyFairy.IsResting()) {
            AnimateRest();
            CountDown();
        } else {
            CountGoldTime();
        }

        // A stored value of 1 marks the fairy tutorial as done, and any other value shows it on
        // the next send.
        _hasCompleteTutorial = LocalStorageRepository.GetInt("mr_fairy_tutorial", 0) == 1;
    }

    private void ChangeFairySkin(int id) {
        _currentSkin = id + 1;
        AnimateIdle();
    }

    // Update is called once per frame
    private void Update() {
        if (_isWaitingGold) {
            _goldWaitingTime -= Time.deltaTime;

            if (_goldWaitingTime <= 0) {
                _isGold = true;
                // The look is refreshed only while the plain idle animation plays. During a walk
                // or rest, the gold idle appears at the next AnimateIdle call.
                if (FairyAnimator.AnimationName == AnimationPrefix + IdleSuffix + FairySkinSuffix[_currentSkin]) {
                    AnimateIdle();
                }
                _isWaitingGold = false;
            }
        }
    }


    private void OnApplicationPause(bool isPause) {
        if (!isPause) {
            // On resume, the remaining wait is taken from the model instead of the frame-by-frame
            // countdown.
            if (_isWaitingGold) {
                _goldWaitingTime = MyFairy.GetGoldWaitingTime();
            }
        }
    }

    private void SendFairy() {
        // A tap on a resting fairy only plays the rest clip and sends nothing.
        if (!MyFairy.IsResting()) {
            if (!_hasCompleteTutorial) {
                TavernUIController.Instance.TutorialController.LoadFairyTutorial();
                _hasCompleteTutorial = true;
            }

            if (_isGold) {
                SoundManager.Instance.PlaySFX(GoldClip);
            } else {
                SoundManager.Instance.PlaySFX(NormalClip);
            }
            FairyMover.Speed = FairySpeed;
            FairyMover.MoveOut();
            AnimateWalk();
        } else {
            SoundManager.Instance.PlaySFX(RestClip);
        }
    }

    private void MoveInFairy() {
        // The fairy returns at half its outgoing speed to the localPosition of FairyPosition.
        FairyMover.Speed = FairySpeed / 2;
        FairyMover.MoveIn(FairyPosition.transform.localPosition);
    }

    private void GetGift(int index) {
        // The index is the gift-list position reported by GiftVisual.OnGiftRemoved. The warning
        // appears only after the ingredient is taken and the capacity check fails.
        MyFairy.GetIngredient(index);

        if (!PlayerDataController.Instance.Inventory.CheckInventoryCapacity()) {
            GeneralUIController.Instance.ShowFullInventoryWarning(true);
        }
    }

    public void AnimateRest() {
        FairyAnimator.state.SetAnimation(0, AnimationPrefix + RestSuffix + FairySkinSuffix[_currentSkin], true);
        FairyAnimator.state.Apply(FairyAnimator.skeleton);
    }

    public void AnimateWalk() {
        string targetAnimation = AnimationPrefix + WalkSuffix;
        // Walking also fixes the reward kind for this errand. With gold set and _currentSkin 1,
        // the name is "c_fairy_go_gold_c1" and _isNormalWhenSent becomes false.
        if (_isGold) {
            targetAnimation += GoldSuffix;
            _isNormalWhenSent = false;
        } else {
            _isNormalWhenSent = true;
        }
        targetAnimation += FairySkinSuffix[_currentSkin];

        FairyAnimator.state.SetAnimation(0, targetAnimation, true);
        FairyAnimator.state.Apply(FairyAnimator.skeleton);
    }

    public void AnimateIdle() {
        // For example, with gold not set and _currentSkin 0, the name is "c_fairy_idle" because
        // index 0 adds no suffix.
        string targetAnimation = AnimationPrefix + IdleSuffix;
        if (_isGold) {
            targetAnimation += GoldSuffix;
        }
        targetAnimation += FairySkinSuffix[_currentSkin];

        FairyAnimator.state.SetAnimation(0, targetAnimation, true);
        FairyAnimator.state.Apply(FairyAnimator.skeleton);
    }

    public void AnimateDrop() {
        // Taps stay blocked until ResetDropAnimation sees the drop finish.
        FairyMover.IsClickable = false;
        FairyAnimator.loop = false;

        string targetAnimation = AnimationPrefix + DropSuffix;
        // The gold drop plays only if the fairy was gold both when sent and now.
        if (_isGold && !_isNormalWhenSent) {
            targetAnimation += GoldSuffix;
        }
        targetAnimation += FairySkinSuffix[_currentSkin];

        FairyAnimator.state.SetAnimation(0, targetAnimation, true);
        FairyAnimator.state.Apply(FairyAnimator.skeleton);

        // Clearing gold here makes the next errand normal until CountGoldTime or Update sets gold
        // again.
        _isGold = false;
    }

    public void CountDown() {
        FairyTimer.DisplayTimer(true);
        // The cast truncates any fractional cooldown seconds.
        FairyTimer.StartTimer((int)MyFairy.GetCoolDown(), MyFairy.StartTime, false, false);
    }

    /// <summary>
    /// Runs when the rest timer finishes or from ForceGold. It re-enables taps, hides the timer and
    /// restarts the gold wait.
    /// </summary>
    public void DisableTimer(TimerViewer timer, int type) {
        FairyMover.IsClickable = true;
        AnimateIdle();
        FairyTimer.DisplayTimer(false);

        CountGoldTime();
    }

    private void ResetDropAnimation(Spine.AnimationState state, int trackIndex, int loopCount) {
        // Either the plain or the gold drop name for the current skin counts. When the drop
        // completes, the fairy loops its rest animation and the cooldown timer starts.
        if (FairyAnimator.AnimationName == AnimationPrefix + DropSuffix + FairySkinSuffix[_currentSkin] || FairyAnimator.AnimationName == AnimationPrefix + DropSuffix + GoldSuffix + FairySkinSuffix[_currentSkin]) {
            FairyMover.IsClickable = true;
            FairyAnimator.loop = true;
            AnimateRest();
            CountDown();
        }
    }

    private void GenerateIngredient() {
        StartCoroutine(WaitFairyDrop());
    }

    private System.Collections.IEnumerator WaitFairyDrop() {
        // Ingredients are created half a second after the fairy arrives, while the drop animation
        // is playing.
        yield return new WaitForSeconds(0.5f);

        if (_isNormalWhenSent) {
            MyFairy.GenerateIngredients();
        } else {
            MyFairy.GenerateGoldenIngredients();
        }
    }

    public void CountGoldTime() {
        _goldWaitingTime = MyFairy.GetGoldWaitingTime();
        // A wait of zero or less makes the fairy gold at once without using Update.
        if (_goldWaitingTime > 0) {
            _isWaitingGold = true;
        } else {
            _isWaitingGold = false;
            _isGold = true;
            AnimateIdle();
        }
    }

    public void ForceGold() {
        MyFairy.ForceGold();
        // Ends the rest through the normal timer-finished path with type 0, so CountGoldTime reads
        // the model after its forced change.
        DisableTimer(FairyTimer, 0);
    }
}
