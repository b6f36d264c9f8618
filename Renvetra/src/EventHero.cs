/*
 * Runs a player hero in a timed duel: EventHero plays the hero's clips, drives the HP bar and
 * text, and decides attack, block, charge and counter timing, while EventHeroData derives stats
 * from the equipped item and applies incoming damage. FirstInit builds the data first; the public
 * action methods then change timers that Update counts down each frame. Every clip sequence shares
 * the single ResetCoroutine, so starting one stops the pending follow-up of the last. The equip
 * type picks both the clip infix and the slash animator in the same way in every method.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class EventHero : MonoBehaviour
{
    /// <summary>
    /// Replaced by a fresh instance in FirstInit, which must run before the action methods use it.
    /// </summary>
    public EventHeroData Data;
    /// <summary>
    /// Cooldown copied into _lastAction by Attack and Defend; while it is still counting down, both
    /// methods do nothing.
    /// </summary>
    public float ActionDelay = 0.1f;
    public Slider HPBar;
    public Text HPText;
    public Text Level;
    /// <summary>
    /// x is 1 and is the only part read, as the full-bar scale in SetHPBar; y keeps the slider
    /// value at FirstInit.
    /// </summary>
    private Vector3 _hpScale;

    [Header("Model hero")]
    public DungeonEquipRepo EquipRepo;

    public SlashController SlashController;

    public Animation Hero3DAnimator;
    /// <summary>
    /// Every clip name starts with this prefix. Equip type 1 adds PikeInfix, any type other than 0
    /// or 1 adds Sword2HInfix, and type 0 adds nothing; the taunt, win and die clips never take an
    /// infix.
    /// </summary>
    public string HeroPrefix = "b_hero_01|c_player";
    public string TauntSuffix = "_taunt";
    public string IdleSuffix = "_idle";
    public string HurtSuffix = "_hurt_01";
    public string WinSuffix = "_win";
    public string[] DieSuffix = new []
    {
        "_die",
        "_die_idle"
    };

    public string[] ShieldSuffix = new[]
    {
        "_shield_in",
        "_shield_idle",
        "_shield_out"
    };

    /// <summary>
    /// Combo clips, cycled by _attackSequence; the array length sets the combo length and the wrap
    /// point.
    /// </summary>
    public string[] AtkSuffix = new[]
    {
        "_atk_01",
        "_atk_02",
        "_atk_03"
    };

    public string AtkOutSuffix = "_out";

    //additional 2H
    public string Sword2HInfix = "_2hs";

    //additional pike
    public string PikeInfix = "_2hs";

    /// <summary>
    /// Holds the one pending delayed clip switch; each new sequence stops it first so an old
    /// follow-up can't override the new clip.
    /// </summary>
    public Coroutine ResetCoroutine;

    [Header("Audio")]
    public AudioClip NormalAttack;
    public AudioClip CriticalAttack;
    public AudioClip NormalBlock;
    public AudioClip SuperBlock;

    /// <summary>
    /// Combo position, reset to 0 when _resetAttackTime runs out, when the hero is hurt, or on
    /// Defend.
    /// </summary>
    private int _attackSequence;
    /// <summary>
    /// Set to 2 seconds by each accepted attack; the next attack continues the combo only inside
    /// that window.
    /// </summary>
    private float _resetAttackTime;
    /// <summary>
    /// Remaining length of the current attack or hurt clip; Attack is refused while it is above
    /// zero.
    /// </summary>
    private float _attackDelay;

    /// <summary>
    /// Seconds since Defend began, counted in Update; DecreaseHealth fully blocks a hit when this
    /// is below the tolerance.
    /// </summary>
    private float _defendTime;

    private bool _hasWin;

    public UnityAction<bool> OnChargeAttack = (isCharging) => { };
    private bool _isCharging;
    /// <summary>
    /// Starts true so the first attack can already counter; cleared by every accepted attack and
    /// restored by Update after _chargeTime seconds of charging.
    /// </summary>
    private bool _hasCharge = true;
    /// <summary>
    /// Set by a well-timed Attack and used up by the next Attacked call, which then returns -1 and
    /// takes no damage.
    /// </summary>
    private bool _isCounter;
    private float _chargeTime = 2f;

    public float ChargeTime => _chargeTime;

    private float _currentCharge;

    public float CurrentCharge => _currentCharge;

    public bool IsCounter => _isCounter;

    private float _lastAction;

    private int _equipType;

    public void FirstInit()
    {
        Data = new EventHeroData();
        Data.Init();

        _equipType = Data.EquipType;

        SlashController.Init(_equipType);

        EquipRepo.Activate((int)Data.EquipId);

        string animation = HeroPrefix + TauntSuffix;
        Hero3DAnimator.Play(animation);
        // Returns the hero to the idle clip once the taunt clip has finished.
        Reset3DAnimation(Hero3DAnimator.GetClip(animation).length);
        _hpScale = new Vector3(1f, HPBar.value);
        Level.text = PlayerDataController.Instance.PlayerData.Level + string.Empty;
        SetHPBar();
        SetHPText();
    }

    /// <summary>
    /// Clears charge progress and reports the current charging flag. A pending counter is used up
    /// and returns -1 with no damage. Otherwise Data computes the damage; a hit that lands while
    /// not blocking and leaves health above zero plays the hurt clip, and a hit while blocking
    /// plays the block effect.
    /// </summary>
    public int Attacked(int damage, float tolerance)
    {
        _currentCharge = 0f;
        OnChargeAttack.Invoke(_isCharging);

        if (_isCounter)
        {
            _isCounter = false;

            return -1;
        }

        int calculateDamage = Data.DecreaseHealth(damage, _defendTime, tolerance);

        // A hit that takes health to zero plays no hurt clip, which leaves the clip choice to
        // AnimateLose.
        if (!Data.IsDefend && (int)Data.Health > 0)
        {
            // Being hurt breaks the combo.
            _attackSequence = 0;
            string animation = HeroPrefix + HurtSuffix;
            if (_equipType == 0)
            {
                animation = HeroPrefix + HurtSuffix;
            }
            else if (_equipType == 1)
            {
                animation = HeroPrefix + PikeInfix + HurtSuffix;
            }
            else
            {
                animation = HeroPrefix + Sword2HInfix + HurtSuffix;
            }

            Hero3DAnimator.Play(animation);
            // Using the hurt clip length as _attackDelay stops Attack until the hurt clip ends.
            _attackDelay = Hero3DAnimator.GetClip(animation).length;
            Reset3DAnimation(_attackDelay);

        }
        else if (Data.IsDefend)
        {
            ShowBlock();
        }

        SetHPBar();
        SetHPText();

        return calculateDamage;
    }

    /// <summary>
    /// Health 50 of MaxHealth 200 gives 0.25 times _hpScale.x (1), so 0.25. Complete finishes any
    /// running slider tween first, so the new 0.3 second tween starts from a settled value.
    /// </summary>
    public void SetHPBar()
    {
        Vector3 desiredScale = _hpScale;

        desiredScale.x = (float)(int)Data.Health / (float)(int)Data.MaxHealth * _hpScale.x;

        DOTween.Complete(HPBar);

        HPBar.DOValue(desiredScale.x, 0.3f)
            .SetEase(Ease.Linear);
    }

    public void SetHPText()
    {
        // Rounds up, so 0.243 shows "25%" and any health above zero shows at least 1%.
        HPText.text = Mathf.CeilToInt(Data.GetHPPercentage() * 100f) + "%";
    }

    /// <summary>
    /// Starts charge build-up in Update and cancels any counter still pending.
    /// </summary>
    public void ChargeAttack()
    {
        OnChargeAttack.Invoke(true);

        _isCharging = true;
        _isCounter = false;
    }

    /// <summary>
    /// Charge state is cleared even when the call is refused, and a refused call returns 0. Counter
    /// check: with enemyAttackTime 1.5, timer 1.3 and tolerance 0.3, the gap of 0.2 is within
    /// tolerance, so the hit counts as a counter, but only while a full charge is held. Damage is
    /// AttackPoint, doubled on a counter, plus a random 0 to 9.
    /// </summary>
    public float Attack(bool isEnemyAttack, float tolerance, float enemyAttackTime, float enemyAttackTimer)
    {
        OnChargeAttack.Invoke(false);

        _isCharging = false;
        _currentCharge = 0f;

        if (_attackDelay > 0f || _lastAction > 0f)
        {
            return 0f;
        }

        _lastAction = ActionDelay;

        if (_hasCharge)
        {
            if (isEnemyAttack)
            {
                if (enemyAttackTime - enemyAttackTimer <= tolerance)
                {
                    _isCounter = true;
                }
            }
        }

        // For example, equip type 1 at combo step 1 gives HeroPrefix + PikeInfix + "_atk_02".
        string animation = HeroPrefix + AtkSuffix[_attackSequence % AtkSuffix.Length];
        if (_equipType == 0)
        {
            animation = HeroPrefix + AtkSuffix[_attackSequence % AtkSuffix.Length];
        }
        else if (_equipType == 1)
        {
            animation = HeroPrefix + PikeInfix + AtkSuffix[_attackSequence % AtkSuffix.Length];
        }
        else
        {
            animation = HeroPrefix + Sword2HInfix + AtkSuffix[_attackSequence % AtkSuffix.Length];
        }

        Hero3DAnimator.Play(animation);
        _attackDelay = Hero3DAnimator.GetClip(animation).length;
        // The combo index is passed so the follow-up plays the matching "_out" clip.
        ResetAttackAnimation(_attackSequence % AtkSuffix.Length, _attackDelay);
        float damage = (int)Data.Damage;

        if (_isCounter)
        {
            damage *= 2f;
        }

        //trigger slash
        ShowSlash(_attackSequence);

        // After the third hit the sequence reaches 3, equal to the array length, and wraps to 0.
        _attackSequence++;
        _resetAttackTime = 2f;

        if (_attackSequence == AtkSuffix.Length)
        {
            _attackSequence = 0;
        }

        // Another counter needs a full charge again.
        _hasCharge = false;

        if (damage > 0)
        {
            // The integer Range excludes its upper bound, so the variation is 0 to 9.
            int variation = Random.Range(0, 10);

            damage += variation;
        }

        return damage;
    }

    /// <summary>
    /// Obeys the action cooldown. It restarts the block timer, cancels the attack delay and combo,
    /// and stops any pending follow-up so the shield clips take over.
    /// </summary>
    public void Defend()
    {
        if (_lastAction > 0f)
        {
            return;
        }

        _lastAction = ActionDelay;

        _defendTime = 0f;
        Data.SetDefend(true);

        _attackDelay = 0f;
        _attackSequence = 0;
        _resetAttackTime = 0f;

        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        AnimateDefendIn();
    }

    /// <summary>
    /// Has no cooldown check, so a block can always be released at once.
    /// </summary>
    public void ReleaseDefend()
    {
        Data.SetDefend(false);

        AnimateDefendOut();
    }

    /// <summary>
    /// Moves all the countdown timers forward by frame time. Charge builds only while charging and
    /// no charge is held. With _chargeTime 2, holding charge for 2 seconds sets _hasCharge, after
    /// which _currentCharge stops growing.
    /// </summary>
    private void Update()
    {
        if (_resetAttackTime > 0f)
        {
            _resetAttackTime -= Time.deltaTime;
        }
        else if (_attackSequence > 0)
        {
            _attackSequence = 0;
        }

        if (_attackDelay > 0f)
        {
            _attackDelay -= Time.deltaTime;
        }

        if (Data.IsDefend)
        {
            _defendTime += Time.deltaTime;
        }

        if (_isCharging)
        {
            if (!_hasCharge)
            {
                _currentCharge += Time.deltaTime;

                if (_currentCharge >= _chargeTime)
                {
                    _hasCharge = true;
                }
            }
        }

        if (_lastAction > 0f)
        {
            _lastAction -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Uses the same equip type mapping as the clip names to pick the slash animator.
    /// </summary>
    private void ShowSlash(int index)
    {
        if (_equipType == 0)
        {
            SlashController.ShieldSwordAnim.AnimateSlash(index);
        }
        else if (_equipType == 1)
        {
            SlashController.PikeAnim.AnimateSlash(index);
        }
        else
        {
            SlashController.Sword2HAnim.AnimateSlash(index);
        }
    }

    private void ShowBlock()
    {
        if (_equipType == 0)
        {
            SlashController.ShieldSwordAnim.AnimateBlock();
        }
        else if (_equipType == 1)
        {
            SlashController.PikeAnim.AnimateBlock();
        }
        else
        {
            SlashController.Sword2HAnim.AnimateBlock();
        }
    }

    /// <summary>
    /// Schedules the idle clip for after the given delay, replacing any pending switch.
    /// </summary>
    private void Reset3DAnimation(float delay)
    {
        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        ResetCoroutine = StartCoroutine(WaitReset3DAnimation(delay));
    }

    private IEnumerator WaitReset3DAnimation(float delay)
    {
        // The extra 0.1 seconds lets the clip end before idle starts.
        yield return new WaitForSeconds(delay + 0.1f);

        string animation;
        if (_equipType == 0)
        {
            animation = HeroPrefix + IdleSuffix;
        }
        else if (_equipType == 1)
        {
            animation = HeroPrefix + PikeInfix + IdleSuffix;
        }
        else
        {
            animation = HeroPrefix + Sword2HInfix + IdleSuffix;
        }

        Hero3DAnimator.Play(animation);
    }

    private void ResetAttackAnimation(int index, float delay)
    {
        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        ResetCoroutine = StartCoroutine(WaitResetAttackAnimation(index, delay));
    }

    /// <summary>
    /// Plays the attack's "_out" clip once the attack clip has ended, then schedules idle after
    /// that clip's length.
    /// </summary>
    private IEnumerator WaitResetAttackAnimation(int index, float delay)
    {
        yield return new WaitForSeconds(delay + 0.1f);

        string animation = HeroPrefix + AtkSuffix[index] + AtkOutSuffix;
        if (_equipType == 0)
        {
            animation = HeroPrefix + AtkSuffix[index] + AtkOutSuffix;
        }
        else if (_equipType == 1)
        {
            animation = HeroPrefix + PikeInfix + AtkSuffix[index] + AtkOutSuffix;
        }
        else
        {
            animation = HeroPrefix + Sword2HInfix + AtkSuffix[index] + AtkOutSuffix;
        }

        Hero3DAnimator.Play(animation);
        Reset3DAnimation(Hero3DAnimator.GetClip(animation).length);
    }

    /// <summary>
    /// Plays shield-in, then switches to shield-idle after its length. This coroutine is kept in
    /// ResetCoroutine, so a later sequence cancels it.
    /// </summary>
    private void AnimateDefendIn()
    {
        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        string animation = HeroPrefix + ShieldSuffix[0];
        if (_equipType == 0)
        {
            animation = HeroPrefix + ShieldSuffix[0];
        }
        else if (_equipType == 1)
        {
            animation = HeroPrefix + PikeInfix + ShieldSuffix[0];
        }
        else
        {
            animation = HeroPrefix + Sword2HInfix + ShieldSuffix[0];
        }

        Hero3DAnimator.Play(animation);

        ResetCoroutine = StartCoroutine(AnimateDefendIdle(Hero3DAnimator.GetClip(animation).length));
    }

    private IEnumerator AnimateDefendIdle(float delay)
    {
        yield return new WaitForSeconds(delay);

        string animation = HeroPrefix + ShieldSuffix[1];
        if (_equipType == 0)
        {
            animation = HeroPrefix + ShieldSuffix[1];
        }
        else if (_equipType == 1)
        {
            animation = HeroPrefix + PikeInfix + ShieldSuffix[1];
        }
        else
        {
            animation = HeroPrefix + Sword2HInfix + ShieldSuffix[1];
        }

        Hero3DAnimator.Play(animation);
    }
    /// <summary>
    /// Plays shield-out, then returns to idle after its length.
    /// </summary>
    private void AnimateDefendOut()
    {
        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        string animation = HeroPrefix + ShieldSuffix[2];
        if (_equipType == 0)
        {
            animation = HeroPrefix + ShieldSuffix[2];
        }
        else if (_equipType == 1)
        {
            animation = HeroPrefix + PikeInfix + ShieldSuffix[2];
        }
        else
        {
            animation = HeroPrefix + Sword2HInfix + ShieldSuffix[2];
        }

        Hero3DAnimator.Play(animation);
        Reset3DAnimation(Hero3DAnimator.GetClip(animation).length);
    }

    /// <summary>
    /// The 0.5 second wrapper isn't kept in ResetCoroutine, so other sequences don't stop it; once
    /// it ends it stops whatever follow-up is pending and plays the win clip, then idle.
    /// </summary>
    public void AnimateWin()
    {
        StartCoroutine(WaitAnimateWin());
    }

    private IEnumerator WaitAnimateWin()
    {
        yield return new WaitForSeconds(0.5f);

        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        string animation = HeroPrefix + WinSuffix;
        Hero3DAnimator.Play(animation);

        Reset3DAnimation(Hero3DAnimator.GetClip(animation).length);
    }

    /// <summary>
    /// Plays the die clip, then holds the die-idle clip; nothing returns the hero to idle.
    /// </summary>
    public void AnimateLose()
    {
        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        string animation = HeroPrefix + DieSuffix[0];
        Hero3DAnimator.Play(animation);

        ResetCoroutine = StartCoroutine(ResetDieAnimation(Hero3DAnimator.GetClip(animation).length));
    }

    private IEnumerator ResetDieAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        string animation = HeroPrefix + DieSuffix[1];
        Hero3DAnimator.Play(animation);
    }
}

/// <summary>
/// Keeps the hero's combat stats, mostly in ObscuredTypes, and applies damage; it reports defeat
/// through OnHeroDefeated.
/// </summary>
[System.Serializable]
public class EventHeroData
{
    /// <summary>
    /// Called on every DecreaseHealth call that leaves health at zero, so it can fire more than
    /// once.
    /// </summary>
    public UnityAction OnHeroDefeated = () => { };

    private ObscuredInt _health;

    public ObscuredInt Damage => AttackPoint;
    public ObscuredInt Health => _health;

    public ObscuredInt MaxHealth;
    public ObscuredInt AttackPoint;
    public ObscuredFloat DefensePercentage;
    public ObscuredInt EquipId;
    public ObscuredInt EquipLevel;
    /// <summary>
    /// 0, 1 and any other value choose among the three weapon clip and slash sets in EventHero.
    /// </summary>
    public int EquipType;

    private int _combo;
    private bool _isDefend;

    public bool IsDefend => _isDefend;

    /// <summary>
    /// Fraction from the defense aura, applied after DefensePercentage and only while blocking.
    /// </summary>
    private float _tailorDefense;

    /// <summary>
    /// Stats come from the equip indexed by the player's SwordId. Level 1 uses base damage and
    /// defense. Higher levels replace attack with AtkIncrement[level-2]. For defense, with five
    /// BuyPrice entries, four DefIncrement entries and level 3: 4/2 = 2, and 2 is at most 4, so the
    /// index is 4 - 2 = 2 and entries 0 to 2 are summed. A negative index adds nothing.
    /// </summary>
    public void Init()
    {
        Equip swordReference = GameDataInitiator.Instance.EquipList.Equips[(int)PlayerDataController.Instance.PlayerData.SwordId];

        int equipLevel = PlayerDataController.Instance.PlayerData.GetEquipLevel((int)swordReference.Id);

        EquipType = (int)swordReference.Type;
        EquipId = swordReference.Id;
        EquipLevel = equipLevel;

        int attack = swordReference.DamagePoint;
        float defenseIncrement = 0f;
        MaxHealth = swordReference.HP;

        if ((equipLevel - 1) > 0)
        {
            attack = swordReference.AtkIncrement[equipLevel - 2];

            int increaseTime = ((swordReference.BuyPrice.Length - 1) / (equipLevel - 1));
            if (increaseTime <= swordReference.DefIncrement.Length)
            {
                int index = swordReference.DefIncrement.Length - (int)Mathf.Ceil((swordReference.BuyPrice.Length - 1) / (float)(equipLevel - 1));

                for (int i = 0; i < swordReference.DefIncrement.Length; i++)
                {
                    if (i <= index)
                    {
                        defenseIncrement += swordReference.DefIncrement[i];
                    }
                }
            }
        }

        AttackPoint = attack;
        DefensePercentage = swordReference.Defense + defenseIncrement;

        float attackAura = PlayerDataController.Instance.GetEffectAura(TailorList.TailorType.Attack);
        if (attackAura > 0)
        {
            // Attack 100 with a 0.2 aura becomes 120; the product is truncated.
            AttackPoint = (int)((int)AttackPoint + (int)AttackPoint * attackAura);
        }

        _tailorDefense = PlayerDataController.Instance.GetEffectAura(TailorList.TailorType.Defense);

        // Starts at the stored percentage of max health, rounded up: 75 of 200 gives 150.
        _health = Mathf.CeilToInt(PlayerDataController.Instance.EndlessTower.HPPercentage * (int)MaxHealth / 100f);
        Debug.Log("Max health: " + MaxHealth);
        Debug.Log("Current: " + _health);
        _isDefend = false;
    }

    /// <summary>
    /// While blocking, a hit within tolerance of the block start is fully blocked and returns 0
    /// before the defeat check. Otherwise DefensePercentage acts as a fraction: 100 with 0.3 gives
    /// 70, and a 0.1 aura then gives 63. A negative result becomes a random 0 or 1. Hits taken
    /// while not blocking land in full.
    /// </summary>
    public int DecreaseHealth(int damage, float defendTime, float tolerance)
    {
        int calculateDamage = damage;
        if (_isDefend)
        {
            if (defendTime < tolerance)
            {
                return 0;
            }

            calculateDamage = (int)(damage - (damage * DefensePercentage));

            if (calculateDamage < 0)
            {
                calculateDamage = Random.Range(0, 2);
            }

            if (_tailorDefense > 0f)
            {
                calculateDamage = (int)(calculateDamage - (calculateDamage * _tailorDefense));
            }

            _health -= calculateDamage;
        }
        else
        {
            _health -= calculateDamage;
        }

        if ((int)_health <= 0)
        {
            // Health is clamped to zero so the bar and percentage never go below it.
            _health = 0;
            OnHeroDefeated.Invoke();
        }

        return calculateDamage;
    }

    public void SetDefend(bool value)
    {
        _isDefend = value;
    }

    public float GetHPPercentage()
    {
        // Returns health as a fraction of max health, which SetHPText shows as a percentage.
        return (float)(int)_health / (int)MaxHealth;
    }
}
