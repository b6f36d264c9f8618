/*
 * Shows the confirmation screen for one dungeon floor and lets the player enter it or skip it for
 * an immediate reward. SetDungeon fills the labels, icons, drop slots, stars and weapon level from
 * the game data tables. It also stores the floor id and two sprites, which GoToDungeon,
 * SkipDungeon and SetPrize read later, so SetDungeon must run before them. Update turns an Escape
 * press into a return to the tavern, unless the tutorial is active or an open panel takes the
 * press.
 */
using Renvetra.Localize;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class DungeonConfirmViewer : MonoBehaviour
{
    #region Instances
    private static DungeonConfirmViewer _instance;
    #endregion

    #region UI Holder
    public GameObject ConfirmPanel;
    public GameObject PrizePanel;
    public GameObject Skip;
    public PopUpAnimator ConfirmPopUp;
    public PopUpAnimator PrizePopUp;

    public LocalizeLabel DungeonName;
    public LocalizeLabel EquipName;
    public LocalizeLabel MeatName;
    public LocalizeLabel RecipeName;

    public Image Background;
    public Image MonsterIcon;
    public Image EquipIcon;
    public Image MeatIcon;
    public Image RecipeIcon;
    public Image[] DropIngredients;
    public Text WeaponLevel;
    public GameObject WeaponLevelContainer;
    public GameObject[] Stars;

    public ItemDropViewer ItemDropViewer;
    public PlayerUIController PlayerUI;
    public LevelUpViewer LevelUpUI;
    public DiamondShop DiamondShopUI;
    #endregion

    private Sprite _monster;
    private Sprite _bg;

    private int _dungeonId;
    private bool _isInTutorial;

    #region Getter Setter
    /// <summary>
    /// Logs when no viewer has registered yet but still returns null, so callers must handle a null
    /// result.
    /// </summary>
    public static DungeonConfirmViewer Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("Dungeon Confirm Viewer not init");
            }

            return _instance;
        }
    }
    #endregion

    #region Unity Life Cycle
    /// <summary>
    /// The first viewer to wake claims the singleton, and a later duplicate destroys only this
    /// component, not its GameObject.
    /// </summary>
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

    private void Start()
    {
        // Tutorial mode needs the weapon trigger flag at 1 and the first-weapon flag not at 1. For
        // example, trigger 1 and first weapon 0 keeps Escape disabled, while both at 1 enables it.
        _isInTutorial = LocalStorageRepository.GetInt("mr_weapon_trigger", 0) == (ObscuredInt)1;
        bool isFirstWeaponEquipped = LocalStorageRepository.GetInt("mr_first_weapon", 0) == (ObscuredInt)1;
        if (isFirstWeaponEquipped)
        {
            _isInTutorial = false;
        }
    }

    private void OnDestroy()
    {
        // Only the registered viewer clears the field, so destroying a duplicate leaves the live
        // instance in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Update()
    {
        // CheckOpenUI runs only when Escape was pressed outside the tutorial, because of
        // short-circuit evaluation, and it can close the confirm panel as a side effect.
        if (Input.GetKeyDown(KeyCode.Escape) && !_isInTutorial && !CheckOpenUI())
        {
            SceneController.Instance.MoveToTavern();
        }
    }

    /// <summary>
    /// Returns true when an open panel should take the Escape press instead of leaving the scene.
    /// The checks stop at the first true, and only the confirm panel is closed here, by toggling it
    /// through DisplayConfirmation.
    /// </summary>
    private bool CheckOpenUI()
    {
        if (PlayerUI.CheckOpenUI())
        {
            return true;
        }

        if (LevelUpUI.CheckOpenUI())
        {
            return true;
        }

        if (DiamondShopUI.CheckOpenUI())
        {
            return true;
        }

        if (ConfirmPanel.activeSelf)
        {
            DisplayConfirmation();
            return true;
        }

        return false;
    }
    #endregion

    public void SetDungeon(int dungeonId, Sprite bg, Sprite weapon, Sprite monsterIcon)
    {
        _dungeonId = dungeonId;

        // dungeonId is used directly as an index into the floor list and into DungeonStars, so it
        // must be in range for both.
        DungeonFloor dungeon = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
        Equip equip = GameDataInitiator.Instance.EquipList.Equips[dungeon.EquipId];
        Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[dungeon.MonsterId];
        Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(monster.RecipeId);
        Ingredient meat = GameDataInitiator.Instance.IngredientsList.GetIngredient(monster.IngredientId);
        Ingredient foodResult = GameDataInitiator.Instance.IngredientsList.GetIngredient(recipe.FoodResultId);

        DungeonName.SetKey("DUN_NAME_" + dungeon.Id);
        EquipName.SetKey("WEAPON_NAME_" + equip.Id);
        MeatName.SetKey("ING_NAME_" + meat.Id);
        RecipeName.SetKey("ING_NAME_" + recipe.FoodResultId);

        MeatIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(meat.SpriteId);
        RecipeIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(foodResult.SpriteId);

        // Each slot shows the chest ingredient at the same index. With 4 slots and 2 chest ids,
        // slots 0 and 1 show sprites and slots 2 and 3 are hidden; chest ids beyond the slot count
        // are not displayed.
        for (int i = 0; i < DropIngredients.Length; i++)
        {
            if (i < dungeon.ChestId.Length)
            {
                DropIngredients[i].gameObject.SetActive(true);
                Ingredient ing = GameDataInitiator.Instance.IngredientsList.GetIngredient(dungeon.ChestId[i]);
                DropIngredients[i].sprite = IngredientResourcesRepository.Instance.GetIngredientSprite(ing.SpriteId);
            }
            else
            {
                DropIngredients[i].gameObject.SetActive(false);
            }
        }

        int stars = PlayerDataController.Instance.PlayerData.DungeonStars[dungeonId];
        // Lights the first slots up to the star count. For example, 2 stars with 3 slots shows
        // slots 0 and 1 and hides slot 2.
        for (int i = 0; i < Stars.Length; i++)
        {
            if (i < stars)
            {
                Stars[i].SetActive(true);
            }
            else
            {
                Stars[i].SetActive(false);
            }
        }

        Background.sprite = bg;
        EquipIcon.sprite = weapon;
        MonsterIcon.sprite = monsterIcon;
        // Kept for SetPrize, which passes them to the drop viewer.
        _monster = monsterIcon;
        _bg = bg;

        // The displayed number is the equip level minus one, so level 3 displays 2, and level 1 or
        // lower hides the container.
        if ((PlayerDataController.Instance.PlayerData.GetEquipLevel(equip.Id)-1) > 0)
        {
            WeaponLevelContainer.SetActive(true);
            WeaponLevel.text = (PlayerDataController.Instance.PlayerData.GetEquipLevel(equip.Id) - 1) + "";
        }
        else
        {
            WeaponLevelContainer.SetActive(false);
        }
        Skip.SetActive(false);
    }

    /// <summary>
    /// Toggles the confirm panel. Opening starts the enable animation and activates the panel,
    /// while closing only calls AnimateDisable and does not deactivate the panel here.
    /// </summary>
    public void DisplayConfirmation()
    {
        bool isActive = !ConfirmPanel.activeSelf;
        if (isActive)
        {
            ConfirmPopUp.AnimateEnable();
            ConfirmPanel.SetActive(isActive);
        }
        else
        {
            ConfirmPopUp.AnimateDisable();
        }
    }

    /// <summary>
    /// A plain toggle without a pop-up animation. SkipDungeon needs the panel to be closed
    /// beforehand, so that this toggle opens it.
    /// </summary>
    public void DisplayPrize()
    {
        bool isActive = !PrizePanel.activeSelf;
        PrizePanel.SetActive(isActive);
    }

    public void GoToDungeon()
    {
        // The chosen floor is written to local storage before the scene is left.
        LocalStorageRepository.SetInt("mr_gnome_selected_floor", _dungeonId);
        MyAnalytics.Instance.SendEnterDungeon(_dungeonId);
        SceneController.Instance.MoveToDungeon();
    }

    /// <summary>
    /// The confirm panel is toggled shut, the reward is granted and the drop animation started,
    /// then the prize panel is toggled open and the skip is reported.
    /// </summary>
    public void SkipDungeon()
    {
        DisplayConfirmation();
        SetPrize();
        DisplayPrize();
        MyAnalytics.Instance.SendSkipDungeon(_dungeonId);
    }

    /// <summary>
    /// Grants the skip reward: one UseEnergy call and the monster's meat at its base drop quantity.
    /// It then shows the reward as a single-item drop, using the sprites saved by SetDungeon.
    /// </summary>
    public void SetPrize()
    {
        DungeonFloor dungeon = GameDataInitiator.Instance.FloorsList.Floors[_dungeonId];
        Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[dungeon.MonsterId];
        Ingredient meat = GameDataInitiator.Instance.IngredientsList.GetIngredient(monster.IngredientId);

        PlayerDataController.Instance.PlayerEnergy.UseEnergy();
        PlayerDataController.Instance.Inventory.AddIngredient(meat.Id, meat.BaseDropQty);

        // Unlike SetDungeon, this looks up stars by the floor's Id, not by the index used to fetch
        // the floor.
        int stars = PlayerDataController.Instance.PlayerData.DungeonStars[dungeon.Id];
        ItemDropViewer.SetPrize(dungeon.Id, new[] { (int)meat.Id }, new[] { (int)meat.BaseDropQty }, stars, false, false);
        ItemDropViewer.SetMonsterVisual(_monster, _bg);
        // The coroutine runs on this viewer, so it stops if this component's GameObject is
        // disabled or destroyed.
        StartCoroutine(ItemDropViewer.PlayIngredient());
    }
}
