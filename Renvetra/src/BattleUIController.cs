/*
 * Turns battle hit events into on-screen feedback. Start subscribes two handlers to
 * BattleController's enemy and player hit events. Those handlers pull damage labels from a pool
 * and play Spine effects through PlayEffect. BlockUI and ShowDanger bracket the danger warning,
 * and a coroutine lifts the block after the animation's length.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton of the dungeon battle's UI: damage numbers, Spine effects and the hit flash for
/// BattleController's hit events, the action buttons, and the rare monster's danger warning.
/// </summary>
public class BattleUIController : MonoBehaviour
{
    private static BattleUIController _instance;
    public ObjectPool EnemyPointPool;
    public GameObject VignetteObject;
    public GameObject AttackButton;
    public GameObject DefendButton;
    public GameObject DangerBlock;
    public GameObject EnemyPointPosition;
    public GameObject HeroPointPosition;
    public SkeletonGraphic CriticalAnimator;
    public SkeletonGraphic SuperBlockAnimator;
    public SkeletonGraphic DangerAnimator;

    /// <summary>
    /// Effect names are this prefix plus a suffix below, e.g. "vfx_" + "critical" gives
    /// "vfx_critical"; each must exist in the skeleton data, since its Duration is read from there.
    /// </summary>
    public string BattleFontPrefix = "vfx_";
    public string EmptySuffix = "empty";
    public string CriticalSuffix = "critical";
    public string SuperBlockSuffix = "superblock";
    public string BlockSuffix = "block";
    public string DangerSuffix = "danger";

    #region Getter Setter
    /// <summary>
    /// Logs when read before Awake has set it, but still returns null then.
    /// </summary>
    public static BattleUIController Instance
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
            // Destroys only this duplicate component; its GameObject stays.
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            // Clears the static only for the live instance, so a destroyed duplicate leaves it
            // set.
            _instance = null;
        }
    }

    private void Start()
    {
        // Start runs after every scene object's Awake, so BattleController.Instance is expected to
        // exist here.
        BattleController.Instance.OnEnemyHit += ShowEnemyDamage;
        BattleController.Instance.OnPlayerHit += ShowPlayerDamage;
    }
    #endregion

    public void ActivateActionButtons(bool value)
    {
        // Attack and defend are always shown or hidden together.
        AttackButton.SetActive(value);
        DefendButton.SetActive(value);
    }

    public void BlockUI()
    {
        // Only DeactivateBlockUI, started by ShowDanger, hides this block again.
        DangerBlock.SetActive(true);
    }

    /// <summary>
    /// Plays the warning, then lifts the block once it has played.
    /// </summary>
    public void ShowDanger()
    {
        PlayEffect(DangerAnimator, DangerSuffix);
        // The wait is the danger animation's own length, read from the skeleton data.
        StartCoroutine(DeactivateBlockUI(DangerAnimator.SkeletonData.FindAnimation(BattleFontPrefix + DangerSuffix).Duration));
    }

    private IEnumerator DeactivateBlockUI(float delay)
    {
        // The extra 0.1 s keeps the block up until just after the animation ends; e.g. a 1.2 s
        // animation unblocks at 1.3 s.
        yield return new WaitForSeconds(delay + 0.1f);
        DangerBlock.SetActive(false);
    }

    private void PlayEffect(SkeletonGraphic animator, string suffix)
    {
        animator.AnimationState.SetAnimation(0, BattleFontPrefix + suffix, false);
        // Queues the empty animation after the effect's duration, so the skeleton goes blank
        // instead of holding the effect's last frame.
        animator.AnimationState.AddAnimation(0, BattleFontPrefix + EmptySuffix, false,
            animator.SkeletonData.FindAnimation(BattleFontPrefix + suffix).Duration);
    }

    private PointController GetPoint()
    {
        PointController point = EnemyPointPool.GetPooledObject().GetComponent<PointController>();
        // The callback is reassigned on every fetch, so a reused pooled label still returns to the
        // pool when its display ends.
        point.OnFinishShown = RemovePoint;
        return point;
    }

    private void RemovePoint()
    {
        EnemyPointPool.ReturnPooledObject();
    }

    #region Listener
    private void ShowEnemyDamage(float damage, bool isCrit)
    {
        // Every enemy hit shows its damage; a crit adds the critical effect on top.
        GetPoint().MovePoint(damage, EnemyPointPosition.transform.position);
        if (isCrit)
        {
            PlayEffect(CriticalAnimator, CriticalSuffix);
        }
    }

    /// <summary>
    /// A super block shows its effect only, a block its effect and the reduced damage, any other
    /// hit the flash and the damage.
    /// </summary>
    private void ShowPlayerDamage(float damage, bool isSuperBlocked, bool isBlocked)
    {
        if (isSuperBlocked)
        {
            PlayEffect(SuperBlockAnimator, SuperBlockSuffix);
        }
        else if (isBlocked)
        {
            // Blocks reuse the super block animator with the block animation name.
            PlayEffect(SuperBlockAnimator, BlockSuffix);
            GetPoint().MovePlayerPointBlocked(damage, HeroPointPosition.transform.position);
        }
        else
        {
            StartCoroutine(ShowHitVignette());
            GetPoint().MovePlayerPoint(damage, HeroPointPosition.transform.position);
        }
    }

    private IEnumerator ShowHitVignette()
    {
        VignetteObject.SetActive(true);
        // Each hit starts its own coroutine, and the first to finish hides the flash, so a second
        // hit within 0.5 s gets a shorter flash.
        yield return new WaitForSeconds(0.5f);
        VignetteObject.SetActive(false);
    }
    #endregion
}
