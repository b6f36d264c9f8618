/*
 * Runs one dungeon battle scene: Start reads the selected floor, spawns its background, equips the
 * floor's sword, spends energy and then either starts the fight, opens the tutorial, or first
 * plays a rare-monster warning. The attack loop is a self-rescheduling WaitEnemyAttack coroutine,
 * stored in _enemyAttack so StopPlaying can cancel it. Player input arrives through Charge,
 * AttackEnemy, HeroDefend and HeroReleaseDefend. The Hero and EnemyController events lead to
 * HeroDead or EndBattle, and those two end the fight. On a win GetPrize must run before the win
 * panel reads _stars, _isPerfect and _itemsGet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleController : MonoBehaviour
{
    /// <summary>
    /// Scene singleton; the getter only logs when no instance exists and still returns null, so
    /// callers that run after OnDestroy receive null.
    /// </summary>
    private static BattleController _instance;
    public static BattleController Instance {
        get {
            if (_instance == null) {
                Debug.Log("Turn Base Controller is not set");
            }
            return _instance;
        }
    }

    /// <summary>
    /// Chance per win of the bonus roll in GetPrize; DiamondChance is scaled by this value rather
    /// than rolled on its own.
    /// </summary>
    public float ElixirChance = 0.3f;
    public float DiamondChance = 0.1f;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt DiamondQty = 1;

    public ChargeBarViewer ChargeBar;
    public CameraMover MainCamera;
    public CameraMover HeroCamera;
    public Hero Hero;
    public EnemyVisualController EnemyController;
    public ExclamationAnimator Exclamation;
    public Image ExclamationImage;
    public GameObject DungeonBGParent;
    public AudioClip BGMClip;
    public AudioClip WinClip;
    public AudioClip LoseClip;
    public AudioClip DangerClip;

    private int _dungeonId;
    private bool _isGameOver;
    private bool _isRevived;
    private Coroutine _enemyAttack;
    /// <summary>
    /// Seconds elapsed in the current enemy attack animation, advanced in Update while
    /// _isEnemyAttacking is set and passed to Hero.Attack for counter timing.
    /// </summary>
    private float _enemyAttackTimer;
    private float _enemyAttackTime;
    private bool _isEnemyAttacking;
    private Coroutine _showCharger;
    /// <summary>
    /// Wait before the next enemy attack; a super block adds one second to it and the next attack
    /// cycle restores the monster's AttackDelay.
    /// </summary>
    private float _enemyDelay;
    private bool _isEnemyStun;
    /// <summary>
    /// Subtracted from the attack animation lead time so the exclamation fill finishes slightly
    /// before the hit lands.
    /// </summary>
    private float _attacktoleration = 0.3f;

    private List<Ingredient> _itemsGet;
    private int _stars;
    private int _superBlock;
    private bool _isPerfect;
    private bool _isRare;
    private bool _isTutorial;

    private float _exclamationAnimationOverlap = 0.075f;
    /// <summary>
    /// Cap on enemy attacks, but _attackCounter only grows in tutorial mode, so normal battles are
    /// not limited by it.
    /// </summary>
    [SerializeField] private int _maxEnemyAttack = 3;
    private int _attackCounter;

    public int DungeonId {
        get { return _dungeonId; }
    }

    public UnityEngine.Events.UnityAction<float, bool> OnEnemyHit = delegate(float value, bool isCrit) { };
    public UnityEngine.Events.UnityAction<float, bool, bool> OnPlayerHit = delegate (float value, bool isSuperBlocked, bool isBlocked) { };

    private void Awake() {
        if (_instance == null) {
            _instance = this;
        } else {
            Debug.Log("Instance already exist, destroying object");
            // Destroys only this component, not its GameObject.
            Destroy(this);
        }
    }

    private void OnDestroy() {
        if (_instance == this) {
            _instance = null;
        }
    }

    private void Update() {
        if (_isEnemyAttacking) {
            _enemyAttackTimer += Time.deltaTime;
        }
    }

    void Start()
    {
        // The stored floor index selects both the floor data and, through EnemyController.Init,
        // the monster.
        _dungeonId = LocalStorageRepository.GetInt("mr_gnome_selected_floor", 0);
        DungeonFloor data = GameDataInitiator.Instance.FloorsList.Floors[_dungeonId];
        GameObject bg = DungeonBGRepository.Instance.GetBackground(data.BackgroundId);
        bg.transform.SetParent(DungeonBGParent.transform, false);

        PlayerDataController.Instance.PlayerData.ChangeSword(data.EquipId);
        PlayerDataController.Instance.PlayerEnergy.UseEnergy();
        PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.EnterDungeon, 1);

        _isTutorial = LocalStorageRepository.GetInt("mr_weapon_trigger", 0) == 1;
        // FirstInit must run before the MonsterUnlock check below, because it initialises
        // EnemyController and so supplies Data.Id.
        FirstInit();
        
        if (_isTutorial == false) {
            // A rare encounter is possible only against a monster already unlocked; a roll of at
            // most 0.05 gives roughly a one in twenty chance.
            if (PlayerDataController.Instance.Inventory.MonsterUnlock[EnemyController.Data.Id] == true) {
                float rareRand = Random.Range(0f, 1f);
                if (rareRand <= 0.05f) { //5% chance of rare monster appear
                    _isRare = true;
                    StartCoroutine(InitiateRareMonster());
                } else {
                    StartBattle();
                }
            } else {
                StartBattle();
            }
        }else {
            // The tutorial path starts no attack loop here; the battle begins only when something
            // calls StartBattle.
            DungeonUIController.Instance.TutorialController.LoadTutorial();
        }

        int counter = LocalStorageRepository.GetInt("mr_battle_counter", 0);
        counter += 1;
        LocalStorageRepository.SetInt("mr_battle_counter", counter);

        //check for analytics
        bool isSent = LocalStorageRepository.GetInt("mr_analytics_dungeon", 0) == 1;
        if (isSent == false) {
            MyAnalytics.Instance.SendFirstTimeData("FirstDungeon", System.DateTime.UtcNow.ToShortDateString());
            LocalStorageRepository.SetInt("mr_analytics_dungeon", 1);
        }
    }

    /// <summary>
    /// Subscribes to the hero's charge and defeat events and the enemy's defeat event, and copies
    /// the enemy's base attack delay into _enemyDelay.
    /// </summary>
    public void FirstInit() {
        SoundManager.Instance.PlayBGM(BGMClip);

        _isGameOver = false;
        ChargeBar.DisplayBar(false);
        
        Hero.FirstInit();
        Hero.OnChargeAttack += ViewCharge;
        Hero.Data.OnHeroDefeated += HeroDead;

        EnemyController.FirstInit();
        EnemyController.Init(_dungeonId);
        EnemyController.OnEnemyDefeated += EndBattle;

        _enemyDelay = EnemyController.Data.AttackDelay;
    }

    /// <summary>
    /// Action buttons stay blocked through the 0.5 second pause and the 2 second danger banner, and
    /// StartBattle runs only after both have passed.
    /// </summary>
    private IEnumerator InitiateRareMonster() {
        BattleUIController.Instance.BlockUI();
        EnemyController.SetRare();

        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.PlaySFX(DangerClip);
        BattleUIController.Instance.ShowDanger();

        yield return new WaitForSeconds(2f);
        StartBattle();
    }

    public void StartBattle() {
        if (DungeonTutorial.Instance) {
            // Removes itself from the tutorial's close event when that instance exists, so a later
            // close cannot start a second attack loop.
            DungeonTutorial.Instance.OnTutorialClosed -= StartBattle;
        }

        // Guards against starting the loop after the fight has already ended, for example during
        // the rare-monster intro.
        if (_isGameOver == false) {
            BattleUIController.Instance.ActivateActionButtons(true);
            _enemyAttack = StartCoroutine(WaitEnemyAttack());
        }
    }

    private void HeroDead() {
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM(LoseClip);
        Hero.AnimateLose();

        // Sets _isGameOver and cancels the pending attack coroutine before the lose panel opens,
        // so the enemy stops attacking.
        StopPlaying();

        ExclamationImage.transform.parent.gameObject.SetActive(false);

        // The panel receives _isRevived, so it knows whether this defeat follows a revive.
        DungeonUIController.Instance.ShowLosePanel(_isRevived);
    }

    /// <summary>
    /// Restarts the fight after a defeat. It resets the hero, reattaches HeroDead, clears the stun
    /// and starts the attack loop with an extra two second grace period. _isRevived later caps the
    /// reward at one star and rules out a perfect win.
    /// </summary>
    public void Revive() {
        DungeonUIController.Instance.DisplayLosePanel(false);
        BattleUIController.Instance.ActivateActionButtons(true);

        Hero.FirstInit();
        Hero.Data.OnHeroDefeated += HeroDead;

        _isGameOver = false;
        WaitBattle();

        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM(BGMClip);

        _isRevived = true;
        _isEnemyStun = false;

        ExclamationImage.transform.parent.gameObject.SetActive(true);

        EnemyController.MonsterAnimator.SetStun(_isEnemyStun);
        EnemyController.MonsterAnimator.AnimateIdle();
    }
    
    private void WaitBattle() {
        _enemyAttack = StartCoroutine(WaitEnemyAttack(true));
    }

    private void StopPlaying() {
        _isGameOver = true;

        if (_enemyAttack != null) {
            StopCoroutine(_enemyAttack);
        }

        BattleUIController.Instance.ActivateActionButtons(false);
    }

    private void EndBattle() {
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM(WinClip);
        StopPlaying();

        // Prize calculation and the win panel happen inside this coroutine after the death
        // animation, not immediately.
        StartCoroutine(AnimateEnemyDead());
        Hero.AnimateWin();

    }

    private IEnumerator AnimateEnemyDead() {
        yield return new WaitForSeconds(0.5f);
        EnemyController.MonsterAnimator.AnimateDie();

        yield return new WaitForSeconds(1f);

        // GetPrize fills _stars, _isPerfect and _itemsGet, so it has to come before RefreshVisual
        // reads them.
        GetPrize();

        DungeonUIController.Instance.WinPanelController.RefreshVisual(_dungeonId, _stars, _isPerfect, _isRare, _itemsGet);
        DungeonUIController.Instance.SkipeEventViewer.SetDungeonId(_dungeonId);
        DungeonUIController.Instance.DisplayWinningPanel();
        DungeonUIController.Instance.DisplaySkipEvent();

        PlayerDataController.Instance.Inventory.UnlockMonster(EnemyController.Data.Id);
        ExclamationImage.transform.parent.gameObject.SetActive(false);//set exclamation to inactive

        if (_isPerfect) {
            SendAnalytics(1);//won perfect
        }else {
            SendAnalytics(0);//won normal
        }
    }

    /// <summary>
    /// One enemy attack cycle. It waits, plays the attack with an exclamation warning timed to the
    /// animation, resolves the damage against the hero's defence, then starts a fresh copy of
    /// itself unless the game is over.
    /// </summary>
    private IEnumerator WaitEnemyAttack(bool delayFirstAttack = false) {
        if (delayFirstAttack) {
            yield return new WaitForSeconds(2f);
        }

        yield return new WaitForSeconds(_enemyDelay);
        if (_attackCounter < _maxEnemyAttack) {
            // A differing delay means the previous attack was super blocked: this restores the
            // normal delay and ends the enemy's stun before it attacks again.
            if (_enemyDelay != EnemyController.Data.AttackDelay) {
                _enemyDelay = EnemyController.Data.AttackDelay;
                _isEnemyStun = false;
                EnemyController.MonsterAnimator.SetStun(_isEnemyStun);
            }

            if (_isTutorial) {
                _attackCounter += 1;
            }

            // AnimateAttack returns the time until the hit; with, say, 1.0 s returned the warning
            // fills over 0.7 s.
            float delay = EnemyController.MonsterAnimator.AnimateAttack() - _attacktoleration;
            StartCoroutine(FillExclamation(delay));
            StartCoroutine(Exclamation.AnimateExclamation(delay, delegate ()
            {
                ExclamationImage.fillAmount = 0;
            }));

            // Looks up the current Spine animation to read its duration, which then sets both the
            // wait here and the timing window that AttackEnemy passes to Hero.Attack.
            Spine.Animation anim = EnemyController.MonsterAnimator.Animation.Skeleton.Data.FindAnimation(EnemyController.MonsterAnimator.Animation.AnimationName);
            float attackTime = anim.Duration;
            _enemyAttackTime = attackTime;
            _isEnemyAttacking = true;
            yield return new WaitForSeconds(attackTime);//animation time


            float damage = Hero.Attacked(EnemyController.Data.Damage, EnemyController.MonsterAnimator.GetTolerance());
            bool isSuperBlocked = false;
            bool isBlocked = false;
            // Zero damage from Hero.Attacked counts as a super block: it is tallied for the
            // achievement, delays the next attack by one second, and stuns the enemy so
            // AttackEnemy doubles the hero's damage.
            if (damage == 0) {
                isSuperBlocked = true;
                _superBlock += 1;
                ++_enemyDelay;
                _isEnemyStun = true;
                MainCamera.Shake(true);
                HeroCamera.Shake(true);
                EnemyController.MonsterAnimator.SetStun(_isEnemyStun);
                EnemyController.MonsterAnimator.AnimateStun();
            }

            // Damage below the enemy's base value but above zero is an ordinary block; full damage
            // plays the enemy's hit sound instead.
            if (damage < EnemyController.Data.Damage) {
                if (damage == 0) {
                    SoundManager.Instance.PlaySFX(Hero.SuperBlock);
                } else {
                    isBlocked = true;
                    SoundManager.Instance.PlaySFX(Hero.NormalBlock);
                }
            }else {
                SoundManager.Instance.PlaySFX(EnemyController.AttackAudio);
            }

            // Negative results skip the hit event entirely; zero and positive values are reported.
            if (damage > -1) {
                OnPlayerHit.Invoke(damage, isSuperBlocked, isBlocked);
            }

            // Clears the attack window so an AttackEnemy call made between attacks sees no enemy
            // attack in progress.
            _isEnemyAttacking = false;
            _enemyAttackTimer = 0;
            _enemyAttackTime = 0;
            if (_isGameOver == false) {
                _enemyAttack = StartCoroutine(WaitEnemyAttack());
            }
        }
    }

    /// <summary>
    /// Fills the exclamation image from 0 toward 1 over the given duration plus a short overlap.
    /// The loop runs until time has passed the duration and the fill is above 0.95, so fill can
    /// briefly exceed 1.
    /// </summary>
    private IEnumerator FillExclamation(float fillDuration) {
        float time = 0;
        float fillAmount = 0;
        fillDuration += _exclamationAnimationOverlap;

        while (time <= fillDuration || fillAmount <= 0.95f) {
            time += Time.deltaTime;
            fillAmount = time / fillDuration;
            ExclamationImage.fillAmount = fillAmount;
            yield return new WaitForEndOfFrame();
        }
    }

    public void Charge() {
        Hero.ChargeAttack();
    }

    /// <summary>
    /// Only one ShowCharger coroutine may exist: a new charge cancels the pending one, and
    /// releasing cancels it and hides the bar.
    /// </summary>
    public void ViewCharge(bool isCharging) {
        
        if (isCharging) {
            if (_showCharger != null) {
                StopCoroutine(_showCharger);
                _showCharger = null;
            }
            
            _showCharger = StartCoroutine(ShowCharger());
        } else {
            if (_showCharger != null) {
                StopCoroutine(_showCharger);
                _showCharger = null;
            }
            
            ChargeBar.DisplayBar(false);
        }
    }

    /// <summary>
    /// The bar appears only after the charge has been held 0.5 seconds, so short taps never show
    /// it.
    /// </summary>
    private IEnumerator ShowCharger() {
        yield return new WaitForSeconds(0.5f);
        ChargeBar.DisplayBar(true);
        ChargeBar.StartCharge(Hero.ChargeTime, Hero.CurrentCharge);
    }

    public void AttackEnemy() {
        
        // Hero.Attack decides the damage from whether the enemy is mid-attack and how far into the
        // animation it is; zero means no hit, and the method exits without sound or animation.
        float damage = Hero.Attack(_isEnemyAttacking, EnemyController.MonsterAnimator.GetTolerance(), _enemyAttackTime, _enemyAttackTimer);
        
        bool isCrit = false;
        if (damage == 0) return;

        if (_isEnemyStun) {
            SoundManager.Instance.PlaySFX(Hero.CriticalAttack);
            // Attacks on a stunned enemy are critical and doubled, for example 15 becomes 30; the
            // int cast below truncates any fraction.
            damage *= 2;
            isCrit = true;
            MainCamera.Shake(true);
            HeroCamera.Shake(true);
        } else {
            SoundManager.Instance.PlaySFX(Hero.NormalAttack);
            MainCamera.Shake(false);
            HeroCamera.Shake(false);
        }

        OnEnemyHit(damage, isCrit);

        EnemyController.MonsterAnimator.AnimateHurt(Hero.IsCounter);
        EnemyController.DamageEnemy((int)damage);
    }

    public void HeroDefend() {
        Hero.Defend();
    }

    public void HeroReleaseDefend() {
        Hero.ReleaseDefend();
    }

    /// <summary>
    /// Works out and grants the win rewards, then stores stars and items for the win panel.
    /// </summary>
    public void GetPrize() {
        List<Ingredient> drops = EnemyController.Data.GetDropItems();

        float hpLeft = Hero.Data.GetHPPercentage();
        int stars = 0;
        // Stars come from remaining HP: 0.6 falls between 0.5 and 0.75 and gives 2 stars, while
        // above 0.75 gives 3. A revive always forces 1.
        if(hpLeft <= 0.5f) {
            stars = 1;
        }else if(hpLeft <= 0.75f) {
            stars = 2;
        }else {
            stars = 3;
        }

        if (_isRevived) {
            stars = 1;
        }

        Equip equipData = GameDataInitiator.Instance.EquipList.Equips[(int)PlayerDataController.Instance.PlayerData.SwordId];
        int level = PlayerDataController.Instance.PlayerData.GetEquipLevel(PlayerDataController.Instance.PlayerData.SwordId);

        // Float arithmetic, so a BaseChestChance of 10 at equip level 3 gives a 0.3 chest chance
        // with no integer truncation.
        float chestChance = (float)equipData.BaseChestChance * level / 100;
        float huntBonus = PlayerDataController.Instance.GetEffectAura(TailorList.TailorType.HuntBonus);

        for (int i = 0; i < drops.Count; ++i) {
            // Each drop gets a star bonus from Constant.STAR, indexed with stars - 1 so one star
            // reads index 0, plus AdditionalMeat per equip level above 1.
            drops[i].BaseDropQty += Constant.STAR[stars - 1];
            drops[i].BaseDropQty += ((level - 1) * equipData.AdditionalMeat);
            if (huntBonus > 0) {
                // A positive hunt bonus multiplies the total, and the int cast rounds down: 7
                // items at 1.5 become 10.
                drops[i].BaseDropQty = (int)(drops[i].BaseDropQty * huntBonus);
            }
        }

        float chestRand = Random.Range(0.0f, 1.0f);
        if (chestRand <= chestChance) {
            DungeonFloor currentFloor = GameDataInitiator.Instance.FloorsList.Floors[_dungeonId];
            int chestId = Random.Range(0, currentFloor.ChestId.Length);
            Ingredient chest = new Ingredient(GameDataInitiator.Instance.IngredientsList.GetIngredient(currentFloor.ChestId[chestId]));
            
            if (_isRare) {
                chest.BaseDropQty *= 2;
            }

            chest.BaseDropQty += ((level - 1) * equipData.AdditionalMeat);
            chest.BaseDropQty += Constant.STAR[stars - 1];
            if (huntBonus > 0) {
                chest.BaseDropQty = (int)(chest.BaseDropQty * huntBonus);
            }
            drops.Add(chest);

            // A second, different chest is added when the roll landed in the upper half of the
            // winning range and the floor has at least two chest ids; the loop rerolls until the
            // ids differ.
            if(chestRand >= chestChance / 2 && currentFloor.ChestId.Length > 1) {
                int chestId2 = Random.Range(0, currentFloor.ChestId.Length);
                while(chestId == chestId2) {
                    chestId2 = Random.Range(0, currentFloor.ChestId.Length);
                }
                chest = new Ingredient(GameDataInitiator.Instance.IngredientsList.GetIngredient(currentFloor.ChestId[chestId2]));
                if (_isRare) {
                    chest.BaseDropQty *= 2;
                }

                chest.BaseDropQty += ((level - 1) * equipData.AdditionalMeat);
                chest.BaseDropQty += Constant.STAR[stars - 1];
                if (huntBonus > 0) {
                    chest.BaseDropQty = (int)(chest.BaseDropQty * huntBonus);
                }
                drops.Add(chest);
            }
        }

        // Recipe drops need the monster to be unlocked before this win, since UnlockMonster runs
        // only after GetPrize, and a recipe the player already has is not granted again.
        if (PlayerDataController.Instance.Inventory.MonsterUnlock[EnemyController.Data.Id] == true) {
            Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[EnemyController.Data.Id];
            float recipeRand = Random.Range(0.0f, 1.0f);
            if(recipeRand < monster.RecipeChance) {
                Recipe drop = GameDataInitiator.Instance.RecipesList.GetRecipe(monster.RecipeId);
                if (!PlayerDataController.Instance.Inventory.RecipeUnlock[drop.Id]) {
                    PlayerDataController.Instance.Inventory.AddRecipe(drop.Id);
                    DungeonUIController.Instance.SetNewRecipe(drop);
                }
            }
        }

        chestRand = Random.Range(0.0f, 1.0f);
        // One roll decides both outcomes: with the defaults 0.3 and 0.1 a roll of at most 0.03
        // gives diamonds, and a roll above 0.03 up to 0.3 gives one elixir.
        if (chestRand <= ElixirChance) {
            float diamondChance = DiamondChance * ElixirChance;
            if(chestRand <= diamondChance) {
                PlayerDataController.Instance.PlayerData.AddPremiumMoney(DiamondQty);
                DungeonUIController.Instance.GetDiamond(DiamondQty);
            }else {
                PlayerDataController.Instance.PlayerEnergy.AddElixir(1);
                DungeonUIController.Instance.GetElixir();
            }
        }

        // A perfect win needs full HP and no revive; the perfect and rare-perfect achievements
        // count only the first time for each monster.
        if (Hero.Data.GetHPPercentage() >= 1 && !_isRevived) {
            _isPerfect = true;
            if (!PlayerDataController.Instance.Inventory.MonsterPerfect[EnemyController.Data.Id]) {
                PlayerDataController.Instance.Inventory.UnlockMonsterPerfect(EnemyController.Data.Id);
                PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.PerfectBattle, 1);
            }

            if (_isRare && !PlayerDataController.Instance.Inventory.MonsterRarePerfect[EnemyController.Data.Id]) {
                PlayerDataController.Instance.Inventory.UnlockMonsterRarePerfect(EnemyController.Data.Id);
                PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.PerfectRare, 1);
            }
        }

        if (_isRare) {
            PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.DefeatRare, 1);
        }

        if (_isRare && !PlayerDataController.Instance.Inventory.MonsterRare[EnemyController.Data.Id]) {
            PlayerDataController.Instance.Inventory.UnlockMonsterRare(EnemyController.Data.Id);
        }

        // The super block tally for the whole battle is added in one call here.
        PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.SuperBlock, _superBlock);
        PlayerDataController.Instance.PlayerData.AddStar(_dungeonId, stars);
        PlayerDataController.Instance.Inventory.AddIngredient(drops);

        _stars = stars;
        _itemsGet = drops;
    }

    /// <summary>
    /// Reports the result, with 1 for a perfect win and 0 for a normal one, through the rare or
    /// normal battle event depending on _isRare.
    /// </summary>
    public void SendAnalytics(int battleResult) {
        if (_isRare) {
            MyAnalytics.Instance.SendRareBattle(DungeonId, Hero.Data.EquipLevel, battleResult, _isRevived);
        } else {
            MyAnalytics.Instance.SendBattle(DungeonId, Hero.Data.EquipLevel, battleResult, _isRevived);
        }
    }
}
