/*
 * Single persistent owner of all player-state objects: the first instance survives scene loads,
 * and later copies destroy their game objects. Once the game data reports loaded, it creates and
 * initializes every subsystem and fills achievement progress from existing recipes and equipment.
 * It then wires inventory and level-up events to the notifier, book and offer objects, and only
 * then sets IsLoaded, so callers should wait for that flag before using the fields.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PlayerDataController : MonoBehaviour
{
    private static PlayerDataController _instance;
    public static PlayerDataController Instance
    {
        get
        {
            // Null until the first controller's Awake has run, and again after it is destroyed.
            if (_instance == null)
            {
                return null;
            }
            return _instance;
        }
    }

    const string _eventSaleLink = "";

    public PlayerInventory Inventory;
    public PlayerData PlayerData;
    public PlayerEnergy PlayerEnergy;
    public PlayerRecipeNotif RecipeNotif;
    public PlayerAchievement Achievement;
    public PlayerTailor Tailor;
    public PlayerFairySkin Skin;
    public PlayerSpecialOffer Offer;
    public BookNewItemNotif BookNotif;
    public PlayerEndlessTower EndlessTower;

    bool _isLoaded;
    public bool IsLoaded
    {
        get { return _isLoaded; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);

            StartCoroutine(InitData());
        }
        else
        {
            Destroy(gameObject);
        }
    }

    IEnumerator InitData()
    {
        // Every Init below reads sizes from the game data, so none can start before it has loaded.
        yield return new WaitUntil(() => GameDataInitiator.Instance.IsLoaded);

        Achievement = new PlayerAchievement();
        this.Inventory = new PlayerInventory();
        this.PlayerData = new PlayerData();
        this.PlayerEnergy = new PlayerEnergy();
        this.RecipeNotif = new PlayerRecipeNotif();
        this.BookNotif = new BookNewItemNotif();
        this.Tailor = new PlayerTailor();
        this.Skin = new PlayerFairySkin();
        this.Offer = new PlayerSpecialOffer();
        this.EndlessTower = new PlayerEndlessTower();

        Achievement.Init();
        this.Inventory.Init();
        PlayerData.Init();
        PlayerEnergy.Init();
        RecipeNotif.Init();
        BookNotif.Init();
        Tailor.Init();
        Skin.Init();
        Offer.Init();
        EndlessTower.Init();

        // Runs after all Init calls because it reads the loaded inventory and equipment.
        Achievement.CheckPreviousRecipe();
        Achievement.CheckPreviousWeapon();

        // Handlers are attached after loading, so nothing raised during the Init calls reaches
        // them.
        Inventory.OnRecipeAdded += RecipeNotif.AddNewRecipe;
        Inventory.OnBookIngredientAdded += BookNotif.AddIngredient;
        Inventory.OnBookRecipeAdded += BookNotif.AddRecipe;
        Inventory.OnBookMonsterAdded += BookNotif.AddMonster;

        PlayerData.OnLevelUp += Offer.CheckOnLevelUp;

        this._isLoaded = true;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            // Only the live instance clears the reference and resets these two stored values;
            // destroyed duplicates leave them alone.
            _instance = null;

            LocalStorageRepository.SetInt("mr_sc_invent", 0);
            LocalStorageRepository.SetInt("mr_sc_order", 0);
        }
    }

    /// <summary>
    /// Sum of the tailor and skin effects for the given type.
    /// </summary>
    public float GetEffectAura(TailorList.TailorType type)
    {
        float value = 0;
        value += Tailor.GetTailorEffect(type);
        value += Skin.GetSkinEffect(type);

        return value;
    }

    /// <summary>
    /// Test helpers that push fixed amounts through the normal add methods, so saves and events run
    /// as usual.
    /// </summary>
    public void AddExpCheat()
    {
        PlayerData.AddExp(9000);
    }

    public void AddMoneyCheat()
    {
        PlayerData.AddMoney(100000);
        PlayerData.AddPremiumMoney(2000);
    }

    public void AddAllRecipe()
    {
        foreach (int recipeId in GameDataInitiator.Instance.RecipesList.Recipes.Keys)
        {
            Inventory.AddRecipe(recipeId);
        }
    }
}
