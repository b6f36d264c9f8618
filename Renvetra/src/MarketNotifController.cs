/*
 * Single-instance component that decides when the market shows "new item" badges and stores them
 * in an ItemsNotif. Start loads the saved flags. A chain of coroutines then waits for game data
 * and builds id lists of the equips, recipes, ingredients and maps that may be announced. It then
 * waits for player data before subscribing CheckNewItems to level-up. On each level-up the four
 * checks may set flags and OnItemCheck notifies listeners. Each Show method clears one flag and
 * notifies again, and HasNotif reports whether any flag is set.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class MarketNotifController : MonoBehaviour {
    private static MarketNotifController _instance;
    /// <summary>
    /// Logs a message when read before Awake has set the instance, but still returns null.
    /// </summary>
    public static MarketNotifController Instance {
        get {
            if (_instance == null) Debug.Log("Market notif is not init");
            return _instance;
        }
    }
    public ItemsNotif ItemsNotif;
    /// <summary>
    /// Starts as an empty delegate, so invoking it with no listeners does not throw.
    /// </summary>
    public UnityEngine.Events.UnityAction OnItemCheck = () => {};

    private int[] _equipList;
    private int[] _recipeList;
    private int[] _ingredientList;
    private int[] _mapList;
    private bool _isLoaded;
    public bool IsLoaded {
        get {
            return _isLoaded;
        }
    }
    private bool _isEventAssigned = false;

    /// <summary>
    /// A second instance destroys only this component, not its GameObject.
    /// </summary>
    void Awake() {
        if (_instance == null) _instance = this;
        else {
            Debug.Log("Market notif already exist");
            Destroy(this);
        }
    }

    void OnDestroy() {
        // Only the registered instance clears the static, so a destroyed duplicate leaves the live
        // one in place.
        if(_instance == this) {
            _instance = null;
        }

        // Unsubscribes only if WaitInit got as far as subscribing.
        if (_isEventAssigned) {
            if (PlayerDataController.Instance != null) {
                PlayerDataController.Instance.PlayerData.OnLevelUp -= CheckNewItems;
            }
        }
    }

    void Start () {
        ItemsNotif = new ItemsNotif();
        ItemsNotif.Init();
        // IsLoaded becomes true once the saved flags are read, before the id lists exist.
        _isLoaded = true;

        StartCoroutine(WaitDataInit());
	}

    IEnumerator WaitDataInit() {
        yield return new WaitUntil(() => GameDataInitiator.Instance.IsLoaded);
        InitEquipList();
        InitRecipeList();
        InitIngredientList();
        InitMapList();

        // Runs after the lists are built, so CheckNewItems never runs against unset arrays.
        StartCoroutine(WaitInit());
    }

    IEnumerator WaitInit() {
        yield return new WaitUntil(() => PlayerDataController.Instance.IsLoaded);

        // Waits in two stages: the controller can report loaded before its PlayerData does.
        if(!PlayerDataController.Instance.PlayerData.IsLoaded) {
            Debug.Log("Player data is still not loaded, waiting for player data to load");
            yield return new WaitUntil(() => PlayerDataController.Instance.PlayerData.IsLoaded);
        }

        PlayerDataController.Instance.PlayerData.OnLevelUp += CheckNewItems;
        _isEventAssigned = true;
    }

    private void InitEquipList() {
        List<int> list = new List<int>();
        foreach (int key in GameDataInitiator.Instance.EquipList.Equips.Keys) {
            list.Add(key);
        }
        // CheckNewEquips treats neighbouring entries of this array as consecutive equips.
        _equipList = list.ToArray();
    }

    private void InitRecipeList() {
        List<int> list = new List<int>();
        foreach (int key in GameDataInitiator.Instance.RecipesList.Recipes.Keys) {
            Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(key);
            // Only recipes with ObtainId 0 are considered for the recipe badge.
            if(recipe.ObtainId == 0) {
                list.Add(key);
            }
        }
        _recipeList = list.ToArray();
    }

    private void InitIngredientList() {
        List<int> list = new List<int>();
        foreach (int key in GameDataInitiator.Instance.IngredientsList.Ingredients.Keys) {
            Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(key);
            // An UnlockShopLevel of -1 keeps an ingredient out of the list, so it never raises the
            // badge.
            if(ingredient.UnlockShopLevel != -1) {
                list.Add(key);
            }
        }
        _ingredientList = list.ToArray();
    }

    private void InitMapList() {
        List<int> list = new List<int>();
        foreach(int key in GameDataInitiator.Instance.HunterDungeonList.HunterDungeons.Keys) {
            HunterDungeon map = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[key];
            // Maps whose UnlockLevel is -1 are left out, so they never raise the map badge.
            if(map.UnlockLevel != -1) {
                list.Add(key);
            }
        }
        _mapList = list.ToArray();
    }

    private void CheckNewItems(ObscuredInt level) {
        CheckNewEquips();
        CheckNewRecipe();
        CheckNewIngredient();
        CheckNewMap();
		OnItemCheck();
    }

    private void CheckNewEquips() {
        // Starting at 1 gives every checked equip a predecessor. The badge is set for the first
        // equip that is unlocked by level and not owned (level 0) while the previous entry is
        // owned. For example, owning entry 0 but not entry 1 at a high enough level sets it.
        for(int i = 1; i < _equipList.Length; i++) {
            Equip equip = GameDataInitiator.Instance.EquipList.Equips[_equipList[i]];
            if (equip.UnlockLevel <= PlayerDataController.Instance.PlayerData.Level) {
                if(PlayerDataController.Instance.PlayerData.GetEquipLevel(equip.Id) == 0) {
                    Equip prevEquip = GameDataInitiator.Instance.EquipList.Equips[_equipList[i - 1]];
                    if(PlayerDataController.Instance.PlayerData.GetEquipLevel(prevEquip.Id) > 0) {
                        ItemsNotif.FlagNewEquip();
                        break;
                    }
                }
            }
        }
    }

    private void CheckNewRecipe() {
        for (int i = 0; i < _recipeList.Length; i++) {
            Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[_recipeList[i]];
            // Uses equality, so a recipe with MinLevel 12 can raise the badge only at the level-up
            // that reaches exactly 12, and only while still locked.
            if(PlayerDataController.Instance.PlayerData.Level == recipe.MinLevel) {
                if(PlayerDataController.Instance.Inventory.RecipeUnlock[recipe.Id] == false) {
                    ItemsNotif.FlagNewRecipe();
                    break;
                }
            }
        }
    }

    private void CheckNewIngredient() {
        for (int i = 0; i < _ingredientList.Length; i++) {
            Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(_ingredientList[i]);
            // Also uses equality, so the badge appears only on the level-up that reaches an
            // ingredient's shop level.
            if(PlayerDataController.Instance.PlayerData.Level == ingredient.UnlockShopLevel) {
                ItemsNotif.FlagNewIngredient();
                break;
            }
        }
    }

    /// <summary>
    /// Public, so it can be called outside a level-up; it still matches only the exact unlock
    /// level.
    /// </summary>
    public void CheckNewMap() {
        for (int i = 0; i < _mapList.Length; i++) {
            HunterDungeon map = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[_mapList[i]];
            if(PlayerDataController.Instance.PlayerData.Level == map.UnlockLevel) {
                ItemsNotif.FlagNewMap();
                break;
            }
        }
    }

    public bool HasNotif() {
        if (ItemsNotif.HasNewEquip) return true;
        if (ItemsNotif.HasNewRecipe) return true;
        if (ItemsNotif.HasNewIngredient) return true;
        if (ItemsNotif.HasNewMap) return true;
        return false;
    }

    /// <summary>
    /// The flag is saved only if it was set, but listeners are notified on every call.
    /// </summary>
    public void ShowEquip() {
        ItemsNotif.DeflagNewEquip();
        OnItemCheck();
    }

    public void ShowRecipe() {
        ItemsNotif.DeflagNewRecipe();
        OnItemCheck();
    }

    public void ShowIngredient() {
        ItemsNotif.DeflagNewIngredient();
        OnItemCheck();
    }

    public void ShowMap() {
        ItemsNotif.DeflagNewMap();
        OnItemCheck();
    }
}
