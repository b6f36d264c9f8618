/*
 * Runs one event-dungeon battle between the hero and a single event monster, then scores and
 * reports the result. Start picks the monster from the player's event-tower data, sets up the
 * floor background, sword and energy, and wires hero and enemy events in FirstInit before any
 * battle begins. Enemy attacks run as a self-rescheduling WaitEnemyAttack coroutine that stops
 * once _isGameOver is set, while UI input calls AttackEnemy, HeroDefend and HeroReleaseDefend. The
 * enemy's timing fields (_isEnemyAttacking, _enemyAttackTimer, _enemyAttackTime) and _isEnemyStun
 * are shared between the attack loop and AttackEnemy, so hero hits are judged against the enemy's
 * current swing. Enemy defeat leads through EndBattle, AnimateEnemyDead, SendScore and ShowWin,
 * and hero defeat leads to HeroDead and the lose panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;

public class EventDungeonController : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake becomes the singleton, and later copies destroy only this
    /// component, not their GameObject.
    /// </summary>
    private static EventDungeonController _instance;
    public static EventDungeonController Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Holds the monster's MonsterId, which also indexes FloorsList.Floors and is passed to
    /// EnemyController.Init.
    /// </summary>
    public int DungeonId
    {
        get { return _dungeonId; }
    }

    #region UNITY_INSPECTOR
    public CameraMover MainCamera;
    public CameraMover HeroCamera;
    public EventHero Hero;
    public EnemyVisualController EnemyController;
    public ExclamationAnimator Exclamation;
    public Image ExclamationImage;

    [Header("BACKGROUND")]
    public GameObject DungeonBGParent;
    #endregion

    #region HOST_VARIABLE
    private int _dungeonId;

    private bool _isGameOver = false;
    private bool _isRevived = false;
    /// <summary>
    /// Seconds cut from the enemy attack animation length to get the warning fill time, e.g. an
    /// animation of 1.0 gives a 0.7 s fill.
    /// </summary>
    private float _attacktoleration = .3f;
    private Coroutine _enemyAttack;
    /// <summary>
    /// Seconds elapsed in the current enemy swing, advanced in Update only while _isEnemyAttacking
    /// and reset to 0 after each attack resolves.
    /// </summary>
    private float _enemyAttackTimer = 0;
    private float _enemyAttackTime = 0;
    private bool _isEnemyAttacking = false;
    private Coroutine _showCharger;
    /// <summary>
    /// Extra seconds added to the fill time in FillExclamation, so 0.7 becomes 0.775.
    /// </summary>
    private float _exclamationAnimationOverlap = .075f;
    /// <summary>
    /// Wait between enemy attacks, taken from EnemyController.Data.AttackDelay, raised by 1 s on a
    /// superblock and restored at the start of the next cycle.
    /// </summary>
    private float _enemyDelay;
    private bool _isEnemyStun = false;

    //-- Drop reward --
    private List<Ingredient> _itemsGet;

    //-- Mission --
    private ObscuredInt _stars;
    private ObscuredInt _superBlock = 0;
    /// <summary>
    /// Number of hero hits that dealt damage, compared with the monster's Hit25, Hit50 and Hit75
    /// thresholds in SendScore.
    /// </summary>
    private ObscuredInt _attackCount = 0;
    private bool _isPerfect = false;
    private bool _isRare = false;

    private EventMonster _monster;
    private long _currentScore;
    #endregion

    /// <summary>
    /// Both events start with an empty delegate, so invoking them with no subscribers does not
    /// throw.
    /// </summary>
    public UnityAction<float, bool> OnEnemyHit = delegate { };
    public UnityAction<float, bool, bool> OnPlayerHit = delegate { }; //-- value, superblocked, blocked;

    #region AUDIO
    [Header("AUDIOS")]
    public AudioClip BGMClip;
    public AudioClip WinClip;
    public AudioClip LoseClip;
    public AudioClip DangerClip;
    #endregion

    #region FUNCTIONS
    private void Awake()
    {
        if (_instance == null)
            _instance = this;
        else
        {
            Debug.Log("Instance already exist, destroying object");
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }

    private void Update()
    {
        if (_isEnemyAttacking)
        {
            _enemyAttackTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// _dungeonId must be set from the monster before it is used to index the floor list, and one
    /// unit of energy is spent on each entry.
    /// </summary>
    private void Start()
    {
        var eventMonsterId = PlayerDataController.Instance.EndlessTower.EventMonsterId;
        _monster = GameDataInitiator.Instance.EventMonsterList.EventMonsters[(int)eventMonsterId];
        _dungeonId = (int)_monster.MonsterId;

        DungeonFloor floor = GameDataInitiator.Instance.FloorsList.Floors[_dungeonId];

        //-- Instantiate Background --
        GameObject bg = DungeonBGRepository.Instance.GetBackground((int)floor.BackgroundId);
        bg.transform.SetParent(DungeonBGParent.transform, false);

        //-- Equip Hero Sword--
        PlayerDataController.Instance.PlayerData.ChangeEventSword((int)floor.EquipId);

        PlayerDataController.Instance.PlayerEnergy.UseEnergy();
        PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.EnterDungeon, 1);

        // FirstInit must run before StartBattle, because the attack loop reads _enemyDelay, which
        // FirstInit sets.
        FirstInit();
        if (_monster.IsRare)
        {
            _isRare = true;
            StartCoroutine(InitiateRareMonster());
        }
        else
        {
            StartBattle();
        }
    }

    public void FirstInit()
    {
        SoundManager.Instance.PlayBGM(BGMClip);

        _isGameOver = false;

        Hero.FirstInit();
        Hero.Data.OnHeroDefeated += HeroDead;

        EnemyController.FirstInit();
        EnemyController.Init(_dungeonId);
        EnemyController.OnEnemyDefeated += EndBattle;
        _enemyDelay = EnemyController.Data.AttackDelay;
    }

    /// <summary>
    /// Intro for a rare monster: the UI is blocked, then after 0.5 s the danger sound and panel
    /// appear, and the battle starts 2 s later, 2.5 s in total.
    /// </summary>
    private IEnumerator InitiateRareMonster()
    {
        EventBattleUIController.Instance.BlockUI();
        EnemyController.SetRare();
        yield return new WaitForSeconds(.5f);
        SoundManager.Instance.PlaySFX(DangerClip);
        EventBattleUIController.Instance.ShowDanger();
        yield return new WaitForSeconds(2);
        StartBattle();
    }

    public void StartBattle()
    {
        EventBattleUIController.Instance.ActivateActionButtons(true);
        _enemyAttack = StartCoroutine(WaitEnemyAttack());
    }

    /// <summary>
    /// Saves the tower health as 0, so the loss persists in the player's tower data.
    /// </summary>
    void HeroDead()
    {
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM(LoseClip);
        Hero.AnimateLose();
        StopPlaying();
        PlayerDataController.Instance.EndlessTower.UpdateHealth(0);
        EventDungeonUIController.Instance.DisplayLosePanel();
    }

    /// <summary>
    /// Restarts the attack loop with an extra 2 s before the first attack.
    /// </summary>
    private void WaitBattle()
    {
        _enemyAttack = StartCoroutine(WaitEnemyAttack(true));
    }

    /// <summary>
    /// Setting _isGameOver also stops a running cycle from scheduling the next one, in case the
    /// stopped handle is not the active coroutine.
    /// </summary>
    private void StopPlaying()
    {
        _isGameOver = true;
        if (_enemyAttack != null)
            StopCoroutine(_enemyAttack);

        EventBattleUIController.Instance.ActivateActionButtons(false);
    }

    private void EndBattle()
    {
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM(WinClip);
        StopPlaying();
        StartCoroutine(AnimateEnemyDead());
        Hero.AnimateWin();
    }

    /// <summary>
    /// Waits 0.5 s, plays the die animation, hides the exclamation's parent object, then after 1 s
    /// more sends the score.
    /// </summary>
    private IEnumerator AnimateEnemyDead()
    {
        yield return new WaitForSeconds(0.5f);
        EnemyController.MonsterAnimator.AnimateDie();
        ExclamationImage.transform.parent.gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);
        SendScore();
    }

    private IEnumerator WaitEnemyAttack(bool delayFirstAttack = false)
    {
        if (delayFirstAttack)
            yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(_enemyDelay);

        // A mismatch means the last attack was superblocked (delay + 1). The stun lasted through
        // that longer wait, so doubled hits were possible, and is cleared only now.
        if (_enemyDelay != EnemyController.Data.AttackDelay)
        {
            _enemyDelay = EnemyController.Data.AttackDelay;
            _isEnemyStun = false;
            EnemyController.MonsterAnimator.SetStun(_isEnemyStun);
        }


        // AnimateAttack returns the animation length; the warning fills over that length minus the
        // tolerance.
        float delay = EnemyController.MonsterAnimator.AnimateAttack() - _attacktoleration;
        StartCoroutine(FillExclamation(delay));
        StartCoroutine(Exclamation.AnimateExclamation(
            delay,
            () => ExclamationImage.fillAmount = 0f
        ));

        // The wait uses the duration of the skeleton animation now playing, so damage lands at the
        // end of the swing.
        float attackTime =
            EnemyController.MonsterAnimator.Animation.Skeleton.Data.FindAnimation(
                EnemyController.MonsterAnimator.Animation.AnimationName
            ).Duration;
        _enemyAttackTime = attackTime;
        _isEnemyAttacking = true;

        yield return new WaitForSeconds(attackTime);

        // Hero.Attacked decides the outcome from the block state and tolerance: 0 is a superblock,
        // a value below Data.Damage is a block, and a negative value plays the block sound but
        // raises no OnPlayerHit.
        float damage = Hero.Attacked(
            EnemyController.Data.Damage,
            EnemyController.MonsterAnimator.GetTolerance()
        );

        bool isSuperBlocked = false;
        bool isBlocked = false;

        //-- SUPERBLOCK --
        if (damage == 0)
        {
            isSuperBlocked = true;
            _superBlock++;
            _enemyDelay += 1;
            _isEnemyStun = true;

            MainCamera.Shake(true);
            HeroCamera.Shake(true);

            EnemyController.MonsterAnimator.SetStun(_isEnemyStun);

            EnemyController.MonsterAnimator.AnimateStun();
        }

        //-- NORMAL BLOCK --
        if (damage < EnemyController.Data.Damage)
        {
            if (damage == 0)
            {
                SoundManager.Instance.PlaySFX(Hero.SuperBlock);
            }

            else
            {
                isBlocked = true;
                SoundManager.Instance.PlaySFX(Hero.NormalBlock);
            }
        }

        else
        {
            SoundManager.Instance.PlaySFX(EnemyController.AttackAudio);
        }

        if (damage > -1)
        {
            OnPlayerHit(damage, isSuperBlocked, isBlocked);
        }

        // Clears the swing state, so hero attacks made before the next swing see no attack in
        // progress.
        _isEnemyAttacking = false;
        _enemyAttackTimer = 0;
        _enemyAttackTime = 0;

        //-- If not game over, call next attack --
        if (!_isGameOver)
            _enemyAttack = StartCoroutine(WaitEnemyAttack());
    }

    /// <summary>
    /// Hero.Attack gets whether a swing is under way, the tolerance, and the swing's total and
    /// elapsed time. A result of 0 means no hit, and nothing is counted or shown.
    /// </summary>
    public void AttackEnemy()
    {
        float damage =
            Hero.Attack(
                _isEnemyAttacking,
                EnemyController.MonsterAnimator.GetTolerance(),
                _enemyAttackTime,
                _enemyAttackTimer
            );

        bool isCritical = false;

        if (damage == 0)
        {
            return;
        }

        //-- SUPERBLOCK CRITICAL --
        if (_isEnemyStun)
        {
            SoundManager.Instance.PlaySFX(Hero.CriticalAttack);
            // Doubles the damage against a stunned enemy, e.g. 15 becomes 30 and is marked
            // critical.
            damage *= 2;
            isCritical = true;

            MainCamera.Shake(true);
            HeroCamera.Shake(true);
        }
        //-- NORMAL ATTACK --
        else
        {
            SoundManager.Instance.PlaySFX(Hero.NormalAttack);
            MainCamera.Shake(false);
            HeroCamera.Shake(false);
        }

        OnEnemyHit(damage, isCritical);

        EnemyController.MonsterAnimator.AnimateHurt(Hero.IsCounter);

        // The cast to int truncates the damage, e.g. 12.7 deals 12.
        EnemyController.DamageEnemy((int)damage);

        _attackCount++;
    }
    public void HeroDefend()
    {
        Hero.Defend();
    }

    public void HeroReleaseDefend()
    {
        Hero.ReleaseDefend();
    }

    /// <summary>
    /// The score adds the monster's Point, then Point times a speed factor, then an HP bonus. For
    /// example, with Point 100, 10 hits against Hit25 12 and 80% HP, the score rises by 100 + 200 +
    /// 10 = 310.
    /// </summary>
    public void SendScore()
    {
        _currentScore = (long)PlayerDataController.Instance.EndlessTower.Score;
        _currentScore += (int)_monster.Point;

        ObscuredFloat multiplier = (ObscuredFloat)((float)_monster.Point);

        if ((int)_attackCount < (int)_monster.Hit25)
        {
            multiplier = (ObscuredFloat)((float)multiplier * 2f);
        }

        else if ((int)_attackCount < (int)_monster.Hit50)
        {
            multiplier = (ObscuredFloat)((float)multiplier * 1.6f);
        }

        else if ((int)_attackCount < (int)_monster.Hit75)
        {
            // If _attackCount reaches Hit75, the multiplier stays at Point, a factor of 1.
            multiplier = (ObscuredFloat)((float)multiplier * 1.3f);
        }

        _currentScore += Mathf.FloorToInt(multiplier);

        // The HP bonus is 10 above 75%, 5 above 50%, and 3 otherwise, so exactly 75% gives 5.
        var hpPercentage = Hero.Data.GetHPPercentage() * 100;

        if (hpPercentage > 75)
        {
            _currentScore += 10;
        }

        else if (hpPercentage > 50)
        {
            _currentScore += 5;
        }

        else
        {
            _currentScore += 3;
        }

        if (_currentScore > long.MaxValue)
        {
            _currentScore = long.MaxValue;
        }

        // The score goes to the prize leaderboard and to the tower board, but only the tower
        // board's response decides what the UI shows.
        LBPrizeController.Instance.PrizeConn.SendScore(
            LBPrizeController.Instance.TowerLBId,
            OnyxController.Instance.Onyx.User.Profile.UserId,
            OnyxController.Instance.TowerBoard.PeriodId,
            _currentScore
        );

        OnyxController.Instance.TowerBoard.SendScore(_currentScore,
        (ServerResponseMessage response) =>
        {
            // The listed connection errors show the error panel without a win, while other
            // failures still go to ShowWin.
            if (response.ErrorCode != ResponseCode.NO_ERROR || !response.IsSuccess)
            {
                Debug.Log("ERROR SENDING SCORE: " + response.ErrorCode);
                if (response.ErrorCode == ResponseCode.CONNECTION_ISSUE || response.ErrorCode == 9999 || response.ErrorCode == ResponseCode.CONNECTION_ISSUE_DECODE_FAIL)
                {
                    EventDungeonUIController.Instance.ErrorViewer.SetError(response.ErrorCode);
                    EventDungeonUIController.Instance.DisplayErrorPanel();
                }
                else
                {
                    ShowWin();
                }
            }
            else
            {
                // After a success, DisplayErrorPanel is called again if the error panel is still
                // open, before the win is shown.
                if (EventDungeonUIController.Instance.ErrorPanel.activeSelf)
                {
                    EventDungeonUIController.Instance.DisplayErrorPanel();
                }
                ShowWin();
            }
        });
    }

    /// <summary>
    /// Saves the floor advance, the remaining HP as 0–100 and the final score to the tower data,
    /// then shows the win panel.
    /// </summary>
    public void ShowWin()
    {
        PlayerDataController.Instance.EndlessTower.AddFloor();
        PlayerDataController.Instance.EndlessTower.UpdateHealth((Hero.Data.GetHPPercentage()) * 100);
        PlayerDataController.Instance.EndlessTower.UpdateScore(_currentScore);

        EventDungeonUIController.Instance.WinViewer.SetUp((int)_monster.MonsterId, _currentScore);
        EventDungeonUIController.Instance.DisplayWinningPanel();
    }

    public void BackToEventPage()
    {
        SceneController.Instance.MoveToEventPage();
    }

    #region HELPER
    /// <summary>
    /// Fills the warning image at time divided by duration each frame, and keeps looping until the
    /// time has passed the duration and the fill is above 0.95. The exclamation animation's
    /// callback sets the fill back to 0.
    /// </summary>
    private IEnumerator FillExclamation(float fillDuration)
    {
        float time = 0;
        float fillAmount = 0;
        fillDuration += _exclamationAnimationOverlap;
        while (time <= fillDuration || fillAmount <= .95f)
        {
            time += Time.deltaTime;
            fillAmount = (time / fillDuration);
            ExclamationImage.fillAmount = fillAmount;

            yield return new WaitForEndOfFrame();
        }
        fillAmount = 1f;
    }
    #endregion
    #endregion
}
