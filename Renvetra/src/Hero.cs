/*
 * Drives the player hero in combat, turning attack and defend input into damage values, 3D
 * animation clips and slash effects, and updating an HP slider and text. Update counts down shared
 * timers and builds up charge and defend time. Attack, Defend and Attacked read these to gate
 * actions and scale results. Clip names are built from HeroPrefix, an infix picked by equip type,
 * and a suffix. Each follow-up animation runs through the single ResetCoroutine, so a new action
 * cancels the pending one. HeroData holds the stats taken from the equipped item and applies
 * incoming damage, and FirstInit must run first because it creates Data.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;

public class Hero : MonoBehaviour 
{
    public HeroData Data;

    public float ActionDelay = 0.1f;

    public Slider HPBar;

    public Text HPText;

    public Text Level;

    /// <summary>
    /// x is 1 and y holds the slider's starting value; SetHPBar scales only by x, so the bar's
    /// target is the plain health fraction.
    /// </summary>
    private Vector3 _hpScale;
    
    public DungeonEquipRepo EquipRepo;

    public SlashController SlashController;
    public Animation Hero3DAnimator;

    public string HeroPrefix = "b_hero_01|c_player";
    public string TauntSuffix = "_taunt";
    public string IdleSuffix = "_idle";
    public string HurtSuffix = "_hurt_01";
    public string WinSuffix = "_win";
    public string[] DieSuffix = { "_die", "_die_idle" };
    public string[] ShieldSuffix = { "_shield_in", "_shield_idle", "_shield_out" };
    public string[] AtkSuffix = { "_atk_01", "_atk_02", "_atk_03" };
    public string AtkOutSuffix = "_out";

    public string Sword2HInfix = "_2hs";
    public string PikeInfix = "_2hs";

    /// <summary>
    /// The one pending animation follow-up; each helper stops it before starting its own, so only
    /// the latest sequence reaches its idle or hold pose.
    /// </summary>
    public Coroutine ResetCoroutine;

    public AudioClip NormalAttack;
    public AudioClip CriticalAttack;
    public AudioClip NormalBlock;
    public AudioClip SuperBlock;

    /// <summary>
    /// Index of the next swing; it wraps to 0 after the last suffix and is reset by an unshielded
    /// hit, by Defend and when _resetAttackTime runs out.
    /// </summary>
    private int _attackSequence;
    /// <summary>
    /// Combo window in seconds, set to 2 after each attack; the sequence continues only while it is
    /// above zero.
    /// </summary>
    private float _resetAttackTime;
    /// <summary>
    /// Seconds left of the current attack or hurt clip; Attack does nothing while this is positive.
    /// </summary>
    private float _attackDelay;
    /// <summary>
    /// Seconds the shield has been held, passed to DecreaseHealth to decide whether a block costs
    /// nothing.
    /// </summary>
    private float _defendTime;
    private bool _hasWin;

    private bool _isCharging;
    /// <summary>
    /// Starts true so the first attack can counter; each attack clears it, and a full charge sets
    /// it again.
    /// </summary>
    private bool _hasCharge = true;
    private float _chargeTime = 2f;
    /// <summary>
    /// Armed by a well-timed Attack; Attacked uses it up to cancel one incoming hit.
    /// </summary>
    private bool _isCounter;

    public UnityAction<bool> OnChargeAttack = delegate { };

    private float _currentCharge;

    /// <summary>
    /// Cooldown shared by Attack and Defend, set to ActionDelay on each accepted action.
    /// </summary>
    private float _lastAction;

    /// <summary>
    /// 0 selects the base clips and the ShieldSwordAnim slashes, 1 uses PikeInfix and PikeAnim, and
    /// any other value uses Sword2HInfix and Sword2HAnim.
    /// </summary>
    private int _equipType;

    public float ChargeTime
    {
        get { return _chargeTime; }
    }

    public float CurrentCharge
    {
        get { return _currentCharge; }
    }

    public bool IsCounter
    {
        get { return _isCounter; }
    }

    /// <summary>
    /// Reads level and equipment from the player data, sets up slashes and the equip display, plays
    /// the taunt clip with a return to idle, and fills the HP UI.
    /// </summary>
    public void FirstInit()
    {
        Data = new HeroData();
        Data.Init();

        _equipType = Data.EquipType;
        SlashController.Init(_equipType);

        EquipRepo.Activate(Data.EquipId);
       
        var tauntAnim = HeroPrefix + TauntSuffix;        
        Hero3DAnimator.Play(tauntAnim);
        Reset3DAnimation(Hero3DAnimator.GetClip(tauntAnim).length);

        _hpScale = new Vector3(1f, HPBar.value);

        Level.text = PlayerDataController.Instance.PlayerData.Level + string.Empty;
        SetHPBar();
        SetHPText();
    }

    /// <summary>
    /// Returns -1 when an armed counter absorbs the hit without touching health; otherwise it
    /// returns the amount HeroData subtracted, which is 0 for a block inside tolerance. Charge is
    /// cleared on every hit. If the hit lands unshielded and the hero survives, the combo restarts
    /// and the hurt clip plays, and its length also blocks attacks through _attackDelay.
    /// </summary>
    public int Attacked(int damage, float tolerance)
    {
        _currentCharge = 0;
        OnChargeAttack.Invoke(_isCharging);

        if (_isCounter)
        {
            _isCounter = false;
            return -1;
        }

        var value = Data.DecreaseHealth(damage, _defendTime, tolerance);
        if (!Data.IsDefend && Data.Health > 0)
        {
            _attackSequence = 0;
            var animation = HeroPrefix + HurtSuffix;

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
            _attackDelay = Hero3DAnimator.GetClip(animation).length;
            Reset3DAnimation(_attackDelay);

        }
        else if (Data.IsDefend)
        {          
            // With the shield up, only the block effect plays, whatever the damage.
            ShowBlock();
        }

        SetHPBar();
        SetHPText();

        return value;
    }


    public void SetHPBar()
    {
        var hpScale = _hpScale;
        // Health is cast to int and divided by MaxHealth as a float; for example, 45 of 120 gives
        // 0.375, tweened linearly over 0.3 s. DOComplete first finishes any running tween so the
        // bar starts from the latest value.
        hpScale.x = (int)Data.Health / (float)Data.MaxHealth * _hpScale.x;

        HPBar.DOComplete();
        HPBar.DOValue(hpScale.x, 0.3f).SetEase(Ease.Linear);
    }

    public void SetHPText()
    {
        HPText.text = Data.Health + string.Empty;
    }

    /// <summary>
    /// Update adds to _currentCharge only while this flag is set and no charge is stored; starting
    /// a charge also drops any armed counter.
    /// </summary>
    public void ChargeAttack()
    {
        OnChargeAttack.Invoke(true);
        _isCharging = true;
        _isCounter = false;
    }

    /// <summary>
    /// Returns 0 and does nothing while the last clip or the cooldown is running, though the charge
    /// state is cleared either way. A counter is armed when a charge is held and the enemy's strike
    /// lands within tolerance: with enemyAttackTime 1.0, timer 0.85 and tolerance 0.2, the gap of
    /// 0.15 is at most 0.2. Damage is the attack point, doubled on a counter, plus a random 0 to 9
    /// when it is positive, since the int form of Random.Range excludes its upper bound.
    /// </summary>
    public float Attack(bool isEnemyAttack, float tolerance, float enemyAttackTime, float enemyAttackTimer)
    {
        OnChargeAttack.Invoke(false);
        _isCharging = false;

        _currentCharge = 0;
        if (_attackDelay > 0 || _lastAction > 0)
        {
            return 0;
        }

        _lastAction = ActionDelay;
        if (_hasCharge)
        {
            if (isEnemyAttack && enemyAttackTime - enemyAttackTimer <= tolerance)
            {
                _isCounter = true;
            }
        }

        // The clip index is the sequence modulo AtkSuffix.Length, so with three suffixes the
        // swings cycle through _atk_01, _atk_02 and _atk_03.
        var animation = HeroPrefix + AtkSuffix[_attackSequence % AtkSuffix.Length];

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
        // Queues the matching _out clip after this swing, and idle after that.
        ResetAttackAnimation(_attackSequence % AtkSuffix.Length, _attackDelay);        

        float value = (int)Data.Damage;
        if (_isCounter)
        {
            value *= 2;
        }
        

        ShowSlash(_attackSequence);

        _attackSequence++;
        _resetAttackTime = 2f;

        if (_attackSequence == AtkSuffix.Length)
        {
            _attackSequence = 0;
        }

        // Every attack uses up the charge, so the next counter needs a fresh full charge.
        _hasCharge = false;

        if (value > 0) value += UnityEngine.Random.Range(0, 10);

        return value;
    }

    /// <summary>
    /// Ignored during the cooldown; otherwise it raises the shield, restarts the defend timer, and
    /// cancels the combo, the attack lock and any pending follow-up before the shield-in clip.
    /// </summary>
    public void Defend()
    {
        if (_lastAction > 0)
            return;

        _lastAction = ActionDelay;
        _defendTime = 0;
        Data.SetDefend(true);
        _attackDelay = 0;
        _attackSequence = 0;
        _resetAttackTime = 0;

        if (ResetCoroutine != null)
            StopCoroutine(ResetCoroutine);

        AnimateDefendIn();
    }

    /// <summary>
    /// Not gated by the cooldown; lowers the shield and plays the shield-out clip, then idle.
    /// </summary>
    public void ReleaseDefend()
    {
        Data.SetDefend(false);
        AnimateDefendOut();
    }

    /// <summary>
    /// Per-frame bookkeeping; every timer here counts in seconds of Time.deltaTime.
    /// </summary>
    private void Update()
    {
        if (_resetAttackTime > 0)
        {
            _resetAttackTime -= Time.deltaTime;
        }
        else
        {
            if (_attackSequence > 0)
            {
                _attackSequence = 0;
                
            }
        }

        if (_attackDelay > 0)
        {
            _attackDelay -= Time.deltaTime;
        }

        if (Data.IsDefend)
        {
            _defendTime += Time.deltaTime;
        }

        // Charge builds only while charging with none stored; at _chargeTime (2 s) it is stored
        // and stops counting.
        if (_isCharging && !_hasCharge)
        {
            _currentCharge += Time.deltaTime;

            if (_currentCharge >= _chargeTime)
            {
                _hasCharge = true;
            }
        }

        if (_lastAction > 0)
        {
            _lastAction -= Time.deltaTime;
        }
    }

    /// <summary>
    /// index is the sequence value before it is incremented, kept in range by the wrap in Attack.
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
        else{
            SlashController.Sword2HAnim.AnimateBlock();
        }
    }

    /// <summary>
    /// Replaces any pending follow-up with a return to idle after the given delay.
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
        // Adds a 0.1 s margin after the clip before switching to idle.
        yield return new WaitForSeconds(delay + 0.1f);

        var animation = "";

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
    /// Plays the recovery clip for the swing just made, then Reset3DAnimation replaces
    /// ResetCoroutine with a wait to idle that lasts as long as that clip.
    /// </summary>
    private IEnumerator WaitResetAttackAnimation(int index, float delay)
    {
        yield return new WaitForSeconds(delay + 0.1f);

        var animation = HeroPrefix + AtkSuffix[index] + AtkOutSuffix;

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
    /// Plays shield-in, then shield idle after its length, and holds it until ReleaseDefend; no
    /// return to idle is queued.
    /// </summary>
    private void AnimateDefendIn()
    {
        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        var animation = HeroPrefix + ShieldSuffix[0];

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
        
        var animation = HeroPrefix + ShieldSuffix[1];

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

    private void AnimateDefendOut()
    {
        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }

        var animation = HeroPrefix + ShieldSuffix[2];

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
    /// The win clip starts after 0.5 s and uses no infix, so it is the same for every equip type.
    /// This wait is not stored in ResetCoroutine, so later actions do not cancel it.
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

        var animation = HeroPrefix + WinSuffix;

        Hero3DAnimator.Play(animation);
        Reset3DAnimation(Hero3DAnimator.GetClip(animation).length);
    }

    /// <summary>
    /// Plays the die clip and then the die-idle clip, with no return to idle; neither uses an equip
    /// infix.
    /// </summary>
    public void AnimateLose()
    {
        if (ResetCoroutine != null)
        {
            StopCoroutine(ResetCoroutine);
        }
        var animation = HeroPrefix + DieSuffix[0];        
        Hero3DAnimator.Play(animation);
        ResetCoroutine = StartCoroutine(ResetDieAnimation(Hero3DAnimator.GetClip(animation).length));
    }

    private IEnumerator ResetDieAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        var animation = HeroPrefix + DieSuffix[1];
        Hero3DAnimator.Play(animation);
    }

}

/// <summary>
/// Combat stats taken from the equipped item and its level, plus current health and shield state.
/// </summary>
[Serializable]
public class HeroData
{
    public ObscuredInt MaxHealth;
    public ObscuredInt AttackPoint;
    public ObscuredFloat DefensePercentage;
    public ObscuredInt EquipId;
    public ObscuredInt EquipLevel;
    public int EquipType;

    private ObscuredInt _health;

    private int _combo;

    private bool _isDefend;

    private float _tailorDefense;

    public UnityAction OnHeroDefeated = delegate { };

    public ObscuredInt Damage
    {
        get { return AttackPoint; }
    }

    public ObscuredInt Health
    {
        get { return _health; }
    }

    public bool IsDefend
    {
        get { return _isDefend; }
    }

    /// <summary>
    /// Looks up the equip by the player's SwordId along with its level. At level 1 it keeps base
    /// damage and no extra defense. At level L above 1, damage is AtkIncrement[L-2] and defense
    /// adds DefIncrement entries 0 through max, where max = DefIncrement.Length -
    /// ceil((BuyPrice.Length-1)/(L-1)). For example, 5 prices, 4 increments and L=3 give max 4-2=2,
    /// so three entries are added. Health starts full and the shield starts down.
    /// </summary>
    public void Init()
    {
        var equip = GameDataInitiator.Instance.EquipList.Equips[PlayerDataController.Instance.PlayerData.SwordId];
        var equipLevel = PlayerDataController.Instance.PlayerData.GetEquipLevel(equip.Id);

        EquipType = equip.Type;
        EquipId = equip.Id;
        EquipLevel = equipLevel;
        int damage = equip.DamagePoint;
        float defPoint = 0;

        MaxHealth = equip.HP;
        if (equipLevel - 1 > 0)
        {
            damage = equip.AtkIncrement[equipLevel - 2];
            // This check uses integer division, while max below uses the rounded-up float
            // quotient.
            if ((equip.BuyPrice.Length - 1) / (equipLevel - 1) <= equip.DefIncrement.Length)
            {
                int max = equip.DefIncrement.Length - (int)Mathf.Ceil(((float)(equip.BuyPrice.Length - 1) / ((float)(equipLevel - 1))));
                for (int i = 0; i < equip.DefIncrement.Length; i++)
                {
                    if (i <= max)
                    {
                        defPoint += equip.DefIncrement[i];
                    }
                }
            }
        }

        AttackPoint = damage;
        DefensePercentage = equip.Defense + defPoint;
        float aura = PlayerDataController.Instance.GetEffectAura(TailorList.TailorType.Attack);
        if (aura > 0)
        {
            // The aura is a fraction of attack; for example, 100 attack with 0.15 becomes 115.
            AttackPoint += (int)(AttackPoint * aura);
        }

        // Used by DecreaseHealth, where a value of -1 skips the tailor reduction.
        _tailorDefense = PlayerDataController.Instance.Tailor.GetTailorEffect(TailorList.TailorType.Defense);

        _health = MaxHealth;
        _isDefend = false;
    }

    /// <summary>
    /// Unshielded, the full damage is taken. Shielded, a hit arriving before the shield has been up
    /// for tolerance seconds costs nothing. Later hits are cut by DefensePercentage (50 damage at
    /// 0.3 gives 35), then by the tailor fraction unless it is -1. Health is clamped at 0, and
    /// OnHeroDefeated fires for any hit that leaves it at 0 or below. Returns the amount
    /// subtracted.
    /// </summary>
    public int DecreaseHealth(int damage, float defendTime, float tolerance)
    {
        var minus = damage;
        if (_isDefend)
        {
            if (defendTime < tolerance)
            {
                return 0;
            }

            minus = (int)(damage - damage * DefensePercentage);

            if (minus < 0)
            {
                // A DefensePercentage above 1 makes the result negative, and it is replaced by a
                // random 0 or 1.
                minus = UnityEngine.Random.Range(0, 2);
            }

            if (_tailorDefense != -1)
            {
                minus = (int)(minus - (minus * _tailorDefense));
            }
            _health -= minus;           
        }
        else
        {
            _health -= minus;
        }


        if (_health <= 0)
        {
            _health = 0;
            OnHeroDefeated.Invoke();
        }

        return minus;
    }

    public void SetDefend(bool value)
    {
        _isDefend = value;
    }

    /// <summary>
    /// Current health as a 0 to 1 fraction of MaxHealth.
    /// </summary>
    public float GetHPPercentage()
    {
        return (int)_health / (float)MaxHealth;
    }
}
