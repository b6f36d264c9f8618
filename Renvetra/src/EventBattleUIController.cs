/*
 * Shows battle feedback for the event dungeon: pooled floating damage numbers, Spine text effects
 * for critical, block, super block and danger, a short hit vignette, and the action buttons. Start
 * subscribes ShowEnemyDamage and ShowPlayerDamage to the event dungeon controller's hit events, so
 * that controller drives most of the display. Each effect plays its named animation once on track
 * 0, then queues the empty animation after the effect's duration to clear it.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class EventBattleUIController : MonoBehaviour
{
    private static EventBattleUIController _instance;
    public ObjectPool EnemyPointPool;
    public GameObject VignetteObject;
    public Animator VignetteAnim;
    public GameObject AttackButton;
    public GameObject DefendButton;
    public GameObject DangerBlock;
    public GameObject EnemyPointPosition;
    public GameObject HeroPointPosition;
    public SkeletonGraphic CriticalAnimator;
    public SkeletonGraphic SuperBlockAnimator;
    public SkeletonGraphic DangerAnimator;

    /// <summary>
    /// Each animation name is prefix plus suffix; for example, vfx_ plus critical gives
    /// vfx_critical. Each such name must exist in the matching skeleton data, because the code
    /// reads Duration from the animation it finds.
    /// </summary>
    public string BattleFontPrefix = "vfx_";
    public string EmptySuffix = "empty";
    public string CriticalSuffix = "critical";
    public string SuperBlockSuffix = "superblock";
    public string BlockSuffix = "block";
    public string DangerSuffix = "danger";

    private PointController _point;

    #region Getter Setter
    public static EventBattleUIController Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Battle UI Controller not init");
            }

            return _instance;
        }
    }
    #endregion

    #region Unity Life Cycle
    private void Awake()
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

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Start()
    {
        // Start runs after every Awake in the scene, so Instance is read only after singletons
        // that register in Awake have done so.
        EventDungeonController.Instance.OnEnemyHit += ShowEnemyDamage;
        EventDungeonController.Instance.OnPlayerHit += ShowPlayerDamage;
    }
    #endregion

    private void SetPoint()
    {
        // Every hit takes a fresh pooled point. _point refers only to the latest one, and
        // earlier points finish through their own callback.
        _point = EnemyPointPool.GetPooledObject().GetComponent<PointController>();
        _point.OnFinishShown = RemovePoint;
    }

    private void ShowCritical()
    {
        CriticalAnimator.AnimationState.SetAnimation(0, (BattleFontPrefix + CriticalSuffix), false);
        // The empty animation is queued with a delay equal to the critical animation's length, so
        // the text clears once it has played.
        CriticalAnimator.AnimationState.AddAnimation(0, (BattleFontPrefix + EmptySuffix), false,
            CriticalAnimator.SkeletonData.FindAnimation(BattleFontPrefix + CriticalSuffix).Duration);
    }

    private void ShowSuperBlock()
    {
        SuperBlockAnimator.AnimationState.SetAnimation(0, (BattleFontPrefix + SuperBlockSuffix), false);
        SuperBlockAnimator.AnimationState.AddAnimation(0, (BattleFontPrefix + EmptySuffix), false,
            SuperBlockAnimator.SkeletonData.FindAnimation(BattleFontPrefix + SuperBlockSuffix).Duration);
    }

    private void ShowBlock()
    {
        // Block and super block share one skeleton and track 0, so a new one replaces any that is
        // still playing.
        SuperBlockAnimator.AnimationState.SetAnimation(0, (BattleFontPrefix + BlockSuffix), false);
        SuperBlockAnimator.AnimationState.AddAnimation(0, (BattleFontPrefix + EmptySuffix), false,
            SuperBlockAnimator.SkeletonData.FindAnimation(BattleFontPrefix + BlockSuffix).Duration);
    }

    /// <summary>
    /// Used together with ShowDanger, whose coroutine hides DangerBlock again.
    /// </summary>
    public void BlockUI()
    {
        DangerBlock.SetActive(true);
    }

    public void ShowDanger()
    {
        DangerAnimator.AnimationState.SetAnimation(0, (BattleFontPrefix + DangerSuffix), false);
        DangerAnimator.AnimationState.AddAnimation(0, (BattleFontPrefix + EmptySuffix), false,
            DangerAnimator.SkeletonData.FindAnimation(BattleFontPrefix + DangerSuffix).Duration);

        StartCoroutine(DeactivateBlockUI());
    }

    private IEnumerator DeactivateBlockUI()
    {
        // This waits the length of the danger animation plus 0.1 seconds before hiding DangerBlock.
        yield return new WaitForSeconds(DangerAnimator.SkeletonData.FindAnimation(BattleFontPrefix + DangerSuffix).Duration + 0.1f);
        DangerBlock.SetActive(false);
    }

    #region Listener
    /// <summary>
    /// Every enemy hit shows a number, and a crit adds the critical text on top.
    /// </summary>
    private void ShowEnemyDamage(float damage, bool isCrit)
    {
        SetPoint();
        _point.MovePoint(damage, EnemyPointPosition.transform.position);
        if (isCrit)
        {
            ShowCritical();
        }
    }

    /// <summary>
    /// A super block shows only its effect and no number. A block shows the block effect with a
    /// blocked-style number, and any other hit flashes the vignette and shows a normal number.
    /// </summary>
    private void ShowPlayerDamage(float damage, bool isSuperBlocked = false, bool isBlocked = false)
    {
        if (isSuperBlocked)
        {
            ShowSuperBlock();
        }
        else if (isBlocked)
        {
            ShowBlock();
            SetPoint();
            _point.MovePlayerPointBlocked(damage, HeroPointPosition.transform.position);
        }
        else
        {
            StartCoroutine(ShowHitVignette());
            SetPoint();
            _point.MovePlayerPoint(damage, HeroPointPosition.transform.position);
        }
    }

    /// <summary>
    /// If two hits land 0.2 s apart, they start two coroutines; the first hides the vignette at 0.5
    /// s, when the second hit's flash has lasted only 0.3 s.
    /// </summary>
    private IEnumerator ShowHitVignette()
    {
        VignetteObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        VignetteObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Waits 0.3 seconds before taking a point and showing the special number.
    /// </summary>
    private IEnumerator WaitForSpecialPoint(float damage)
    {
        yield return new WaitForSeconds(0.3f);
        SetPoint();
        _point.MoveSpecialPoint(damage);
    }

    /// <summary>
    /// SetPoint sets this as each point's finish callback, so every finished point goes back to the
    /// pool.
    /// </summary>
    private void RemovePoint()
    {
        EnemyPointPool.ReturnPooledObject();
    }

    /// <summary>
    /// Attack and defend are shown or hidden together.
    /// </summary>
    public void ActivateActionButtons(bool value)
    {
        AttackButton.SetActive(value);
        DefendButton.SetActive(value);
    }
}
