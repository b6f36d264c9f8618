/*
 * Keeps the player's ingredient stacks, learned recipes grouped by cooking type, and per-id unlock
 * flags for ingredients, recipes and monsters, and stores the whole object as JSON under one local
 * storage key. Init must run first: it creates empty collections sized from GameDataInitiator's
 * maxima, then LoadInventory overwrites them with saved data, rebuilds the per-id totals, grows
 * the flag arrays and sorts. Ingredients are held as stacks capped at 99, with possibly several
 * stacks per id. AddIngredient and both RemoveIngredient overloads split and drain those stacks
 * and keep IngredientMapper's totals in step, and GetIngredientQty reads those totals. Most
 * mutators save at once and then raise UnityAction events for subscribers.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.Events;

[System.Serializable]
public class PlayerInventory
{
    private bool _hasInitialized;

    public ObscuredBool HasBoughtInventory { get; private set; }

    /// <summary>
    /// Stacks of ingredients; one id may appear in several entries, each holding at most
    /// _maxItemPerSlot, kept in SortInventory's order.
    /// </summary>
    public List<Item> IngredientInventory;

    /// <summary>
    /// Each recipe list holds at most one Item per learned recipe id, with only Id set, sorted by
    /// ascending id.
    /// </summary>
    public List<Item> BoilRecipe;
    public List<Item> CookRecipe;
    public List<Item> ProcessRecipe;
    public List<Item> OtherRecipe;

    /// <summary>
    /// Unlock arrays are indexed directly by id; their lengths come from game data maxima and are
    /// grown, never shrunk, on load.
    /// </summary>
    public bool[] IngredientUnlock;
    public bool[] RecipeUnlock;
    public bool[] MonsterUnlock;
    public bool[] MonsterPerfect;
    public bool[] MonsterRare;
    public bool[] MonsterRarePerfect;

    /// <summary>
    /// Total quantity per ingredient id summed across all stacks; rebuilt from the stacks by
    /// MapInventoryToDictionary on load and adjusted by every add and remove.
    /// </summary>
    private Dictionary<int, int> IngredientMapper;

    /// <summary>
    /// Compared against the number of stacks, not the item total; the initial 12 is raised to at
    /// least _baseIngredientSlot on every load.
    /// </summary>
    public ObscuredInt IngredientSlot = 12;
    private readonly ObscuredInt _baseIngredientSlot = 120;
    private ObscuredInt _lastBaseIngredientSlot = 36;
    /// <summary>
    /// Holds the slot count as read from storage before the minimum is applied, or the value passed
    /// to SetLastIngredientSlot.
    /// </summary>
    public ObscuredInt LastIngredientSlot { get; private set; }

    /// <summary>
    /// Largest quantity a single stack may hold; larger amounts are split across extra stacks.
    /// </summary>
    private ObscuredInt _maxItemPerSlot = 99;

    // Events
    public UnityAction OnIngredientsChanged = delegate { };
    /// <summary>
    /// Every event starts as an empty delegate, so Invoke works with no subscribers; the int events
    /// carry an ingredient, recipe or monster id.
    /// </summary>
    public UnityAction<int> OnRecipeAdded = delegate { };
    public UnityAction OnDataLoad = delegate { };
    public UnityAction<int> OnBookIngredientAdded = delegate { };
    public UnityAction<int> OnBookRecipeAdded = delegate { };
    public UnityAction<int> OnBookMonsterAdded = delegate { };

    /// <summary>
    /// The arrays must exist before LoadInventory runs, because the default JSON is serialized from
    /// them and AddRecipe(0) writes into the unlock arrays.
    /// </summary>
    public void Init()
    {
        IngredientInventory = new List<Item>();
        BoilRecipe = new List<Item>();
        CookRecipe = new List<Item>();
        ProcessRecipe = new List<Item>();
        OtherRecipe = new List<Item>();
        IngredientMapper = new Dictionary<int, int>();

        IngredientUnlock = new bool[GameDataInitiator.Instance.GetMaxIDIngredients()];
        RecipeUnlock = new bool[GameDataInitiator.Instance.GetMaxIDRecipes()];
        MonsterUnlock = new bool[GameDataInitiator.Instance.GetMaxIDMonsters()];
        MonsterPerfect = new bool[GameDataInitiator.Instance.GetMaxIDMonsters()];
        MonsterRare = new bool[GameDataInitiator.Instance.GetMaxIDMonsters()];
        MonsterRarePerfect = new bool[GameDataInitiator.Instance.GetMaxIDMonsters()];

        for (int i = 0; i < IngredientUnlock.Length; i++)
        {
            IngredientUnlock[i] = false;
        }

        for (int i = 0; i < RecipeUnlock.Length; i++)
        {
            RecipeUnlock[i] = false;
        }

        for (int i = 0; i < MonsterUnlock.Length; i++)
        {
            MonsterUnlock[i] = false;
            MonsterPerfect[i] = false;
            MonsterRare[i] = false;
            MonsterRarePerfect[i] = false;
        }

        LoadInventory();

        _hasInitialized = true;
    }

    public void LoadInventory()
    {
        // When nothing is saved, the fallback is this object's current state, so the overwrite
        // leaves Init's empty state and the rest of the load runs the same way.
        string jsonString = LocalStorageRepository.GetString("mr_player_inventory", JsonUtility.ToJson(this));

        JsonUtility.FromJsonOverwrite(jsonString, this);
        // Records the stored value before it is raised below.
        LastIngredientSlot = IngredientSlot;

        // For example, a stored 36 leaves LastIngredientSlot at 36 and IngredientSlot at 120,
        // while a stored 150 stays 150.
        if (IngredientSlot < _baseIngredientSlot)
        {
            IngredientSlot = _baseIngredientSlot;
        }

        // A fresh inventory always starts with recipe 0; AddRecipe also saves, sorts and raises
        // its own events.
        if (BoilRecipe.Count == 0)
        {
            AddRecipe(0);
            OnRecipeAdded.Invoke(0);
        }

        // Mapping runs before the arrays are grown, so ids at or past the loaded array lengths are
        // skipped by the Length checks during this load; sorting comes last so index-based reads
        // see the final order.
        MapInventoryToDictionary();
        CheckNewRecipes();
        CheckNewIngredients();
        CheckNewMonsters();
        SortInventory();
        SortRecipe();

        if (!HasBoughtInventory)
        {
            if (IngredientSlot >= _lastBaseIngredientSlot)
            {
                HasBoughtInventory = true;
            }
        }

        // Raised only after all rebuilding, so listeners read the finished state.
        OnDataLoad.Invoke();
        OnIngredientsChanged.Invoke();
    }

    /// <summary>
    /// Unknown ids are logged and ignored. The stack count is not checked against IngredientSlot
    /// here; CheckInventoryCapacity reports that separately.
    /// </summary>
    public void AddIngredient(ObscuredInt id, ObscuredInt qty)
    {
        if (!GameDataInitiator.Instance.IngredientsList.HasIngredient(id))
        {
            Debug.Log("Add Ingredient Error: No such ingredient exist");
            return;
        }

        // SearchItem returns the least-full stack for this id, so top-ups fill partial stacks
        // first.
        int idInInventory = SearchItem(id, IngredientInventory);
        if (idInInventory == -1)
        {
            idInInventory = IngredientInventory.Count;

            Ingredient invIng = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);
            Item item = new Item();
            ObscuredInt quantity = qty;

            // Example: 250 gives stacks 99, 99, 52; 198 gives 99, 99, because the loop stops at
            // exactly 99 and the remainder branch adds the last full stack.
            if (quantity > _maxItemPerSlot)
            {
                for (; quantity > _maxItemPerSlot; quantity -= _maxItemPerSlot)
                {
                    item = new Item();
                    item.Id = invIng.Id;
                    item.AddQuantity(_maxItemPerSlot);
                    IngredientInventory.Add(item);
                }

                if (quantity > 0)
                {
                    item = new Item();
                    item.Id = invIng.Id;
                    item.AddQuantity(quantity);
                    IngredientInventory.Add(item);
                }
            }
            else
            {
                // Reuses the Item created above for the single-stack case.
                item.Id = invIng.Id;
                item.AddQuantity(qty);
                IngredientInventory.Add(item);
            }
        }
        else //ada
        {
            // Example: a stack of 80 plus 150 gives remainingQty 131; the stack gains 19 to reach
            // 99, then a stack of 99 and a stack of 32 are appended.
            if (IngredientInventory[idInInventory].Quantity + qty > _maxItemPerSlot)
            {
                Debug.Log("MASUK OVER");
                int remainingQty = IngredientInventory[idInInventory].Quantity + qty - _maxItemPerSlot;
                // Item must be a class, since the member assignment through the list indexer
                // further down compiles, so inv is the stored stack itself.
                Item inv = IngredientInventory[idInInventory];
                inv.Quantity += qty - remainingQty;

                Debug.Log("REmaining: " + remainingQty);
                while (remainingQty > _maxItemPerSlot)
                {
                    Ingredient invIng = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);
                    Item item = new Item();
                    item.Id = invIng.Id;
                    item.AddQuantity(_maxItemPerSlot);
                    IngredientInventory.Add(item);

                    remainingQty -= _maxItemPerSlot;
                    Debug.Log("REmaining loop: " + remainingQty);
                }

                if (remainingQty > 0)
                {
                    Debug.Log("REmaining akhir: " + remainingQty);
                    Ingredient invIng = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);
                    Item item = new Item();
                    item.Id = invIng.Id;
                    item.AddQuantity(remainingQty);
                    IngredientInventory.Add(item);
                }
            }
            else
            {
                IngredientInventory[idInInventory].Quantity += qty;
            }
        }

        // The map gains the full qty however it was split across stacks.
        if (IngredientMapper.ContainsKey(id))
            IngredientMapper[id] += qty;
        else
            IngredientMapper.Add(id, qty);

        // Only raw ingredients mark the unlock flag, and only for ids within the array.
        if (id < IngredientUnlock.Length)
        {
            Ingredient ing = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);
            if (ing.IsRaw)
            {
                IngredientUnlock[id] = true;
            }
        }

        // Sorting before Save makes the stored order the sorted one.
        SortInventory();
        Save();

        OnIngredientsChanged.Invoke();
        OnBookIngredientAdded.Invoke(id);
    }

    /// <summary>
    /// Each entry is a full AddIngredient call, so a list of n ingredients sorts, saves and raises
    /// events n times, each with its BaseDropQty.
    /// </summary>
    public void AddIngredient(List<Ingredient> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            AddIngredient(list[i].Id, list[i].BaseDropQty);
        }
    }

    /// <summary>
    /// Returns the index of the matching entry with the smallest Quantity, keeping the earliest
    /// index on ties because the test is strict; -1 when the id is absent. AddRecipe uses it only
    /// as a presence check.
    /// </summary>
    public int SearchItem<T>(int id, List<T> list) where T : Item
    {
        int idInInventory = -1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Id == id)
            {
                if (idInInventory == -1)
                {
                    idInInventory = i;
                }
                else if (list[i].Quantity < list[idInInventory].Quantity)
                {
                    idInInventory = i;
                }
            }
        }

        return idInInventory;
    }

    /// <summary>
    /// Holding exactly IngredientSlot stacks still returns true; with 120 slots, only 121 or more
    /// stacks return false.
    /// </summary>
    public bool CheckInventoryCapacity()
    {
        if (IngredientInventory.Count > IngredientSlot)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Any slot increase marks the inventory as bought and is saved at once.
    /// </summary>
    public void AddIngredientSlot(int value)
    {
        IngredientSlot += value;

        HasBoughtInventory = true;
        Save();
    }

    /// <summary>
    /// Removes the whole stack at index, which must be valid; the id's total drops by that stack's
    /// quantity and is floored at 0.
    /// </summary>
    public void RemoveIngredient(int index)
    {
        int id = IngredientInventory[index].Id;
        int qty = IngredientInventory[index].GetQty();
        IngredientInventory.RemoveAt(index);

        IngredientMapper[id] -= qty;

        if (IngredientMapper[id] < 0)
        {
            IngredientMapper[id] = 0;
        }

        Save();

        OnIngredientsChanged.Invoke();
    }

    /// <summary>
    /// Writes under the same key LoadInventory reads, serializing the whole object.
    /// </summary>
    public void Save()
    {
        string jsonString = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_inventory", jsonString);
    }

    public void AddRecipe(int recipeId)
    {
        if (!GameDataInitiator.Instance.RecipesList.Recipes.ContainsKey(recipeId))
        {
            Debug.Log("Add Recipe Error: No such recipe exist");
            return;
        }

        Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[recipeId];
        // Only Id is set; recipe entries carry no meaningful quantity.
        Item item = new Item();
        item.Id = recipe.Id;

        // The recipe goes to the list for its type and is skipped if already there; a type outside
        // these four adds to no list, but the flags below are still set.
        if (recipe.Type == Recipe.RecipeType.Boil)
        {
            int idInInventory = SearchItem(recipeId, BoilRecipe);
            if (idInInventory == -1)
            {
                BoilRecipe.Add(item);
            }
        }
        else if (recipe.Type == Recipe.RecipeType.Cook)
        {
            int idInInventory = SearchItem(recipeId, CookRecipe);
            if (idInInventory == -1)
            {
                CookRecipe.Add(item);
            }
        }
        else if (recipe.Type == Recipe.RecipeType.Process)
        {
            int idInInventory = SearchItem(recipeId, ProcessRecipe);
            if (idInInventory == -1)
            {
                ProcessRecipe.Add(item);
            }
        }
        else if (recipe.Type == Recipe.RecipeType.Other)
        {
            int idInInventory = SearchItem(recipeId, OtherRecipe);
            if (idInInventory == -1)
            {
                OtherRecipe.Add(item);
            }
        }

        if (recipeId < RecipeUnlock.Length)
        {
            RecipeUnlock[recipeId] = true;
        }
        // Learning a recipe also marks its result ingredient as known; this index is used as is,
        // so FoodResultId must be below IngredientUnlock.Length.
        IngredientUnlock[recipe.FoodResultId] = true;

        Save();

        // The achievement count and both events run on every call that passes the existence check,
        // whether or not the recipe was new.
        PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.RecipeLearnt, 1);
        OnRecipeAdded.Invoke(recipeId);
        OnBookRecipeAdded.Invoke(recipeId);

        SortRecipe();
    }

    /// <summary>
    /// Reads the summed total from the map, 0 for ids never added.
    /// </summary>
    public int GetIngredientQty(int ingredientId)
    {
        int qty = 0;

        if (IngredientMapper.ContainsKey(ingredientId))
        {
            qty = IngredientMapper[ingredientId];
        }

        return qty;
    }

    /// <summary>
    /// Indices past the last stack read as 0 instead of throwing, so empty slots can be queried.
    /// </summary>
    public int GetIngredientQtyAt(int index)
    {
        if (index >= IngredientInventory.Count)
        {
            return 0;
        }

        return IngredientInventory[index].GetQty();
    }

    /// <summary>
    /// Empty slots past the last stack report id -1.
    /// </summary>
    public int GetIngredientIdAt(int index)
    {
        if (index >= IngredientInventory.Count)
        {
            return -1;
        }

        return IngredientInventory[index].Id;
    }

    /// <summary>
    /// Drains the least-full stacks first. Example: stacks 99 and 30, remove 50: the 30-stack
    /// empties and is removed (20 left), then the 99-stack drops to 79.
    /// </summary>
    public void RemoveIngredient(int id, int qty)
    {
        int remainingQty = qty;

        while (remainingQty > 0)
        {
            int idInInventory = SearchItem(id, IngredientInventory);
            // If stacks run out before qty is met, the loop ends; the map below is still reduced
            // by the full qty and floored at 0.
            if (idInInventory == -1)
            {
                remainingQty = 0;
            }
            else
            {
                if (IngredientInventory[idInInventory].GetQty() >= remainingQty)
                {
                    IngredientInventory[idInInventory].AddQuantity(-remainingQty);
                    remainingQty = 0;
                }
                else
                {
                    remainingQty -= IngredientInventory[idInInventory].GetQty();
                    IngredientInventory[idInInventory].Quantity = 0;
                }

                // Removing emptied stacks keeps SearchItem from returning them again, which is
                // what lets the loop move on.
                if (IngredientInventory[idInInventory].GetQty() <= 0)
                {
                    IngredientInventory.RemoveAt(idInInventory);
                }
            }
        }

        // id must already be a key in the map, or the Dictionary indexer throws
        // KeyNotFoundException.
        IngredientMapper[id] -= qty;

        if (IngredientMapper[id] < 0)
        {
            IngredientMapper[id] = 0;
        }

        Save();

        OnIngredientsChanged.Invoke();
    }

    /// <summary>
    /// id indexes the array directly, so it must be below MonsterUnlock.Length; only this unlock
    /// raises a book event.
    /// </summary>
    public void UnlockMonster(int id)
    {
        MonsterUnlock[id] = true;
        Save();

        OnBookMonsterAdded.Invoke(id);
    }

    /// <summary>
    /// The perfect, rare and rare-perfect unlocks save but raise no event.
    /// </summary>
    public void UnlockMonsterPerfect(int id)
    {
        MonsterPerfect[id] = true;
        Save();
    }

    public void UnlockMonsterRare(int id)
    {
        MonsterRare[id] = true;
        Save();
    }

    public void UnlockMonsterRarePerfect(int id)
    {
        MonsterRarePerfect[id] = true;
        Save();
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift unvisited entries. Stacks whose id is missing
    /// from game data are dropped, and the rest are summed into the map, which starts empty after
    /// Init.
    /// </summary>
    private void MapInventoryToDictionary()
    {
        for (int i = IngredientInventory.Count - 1; i >= 0 ; i--)
        {
            if (!GameDataInitiator.Instance.IngredientsList.HasIngredient(IngredientInventory[i].Id))
            {
                Debug.Log("Ingredient is missing from game data, removing inventory: " + IngredientInventory[i].Id);
                IngredientInventory.RemoveAt(i);
                continue;
            }
            if (IngredientMapper.ContainsKey(IngredientInventory[i].Id))
                IngredientMapper[IngredientInventory[i].Id] += IngredientInventory[i].GetQty();
            else
                IngredientMapper.Add(IngredientInventory[i].Id, IngredientInventory[i].GetQty());

            if (IngredientInventory[i].Id < IngredientUnlock.Length)
            {
                Ingredient ing = GameDataInitiator.Instance.IngredientsList.GetIngredient(IngredientInventory[i].Id);
                if (ing.IsRaw)
                {
                    IngredientUnlock[IngredientInventory[i].Id] = true;
                }
            }
            
        }

        // Recipe flags are restored from the four recipe lists, skipping ids past the array end.
        for (int i = 0; i < BoilRecipe.Count; i++)
        {
            if (BoilRecipe[i].Id < RecipeUnlock.Length)
            {
                RecipeUnlock[BoilRecipe[i].Id] = true;
            }
        }

        for (int i = 0; i < CookRecipe.Count; i++)
        {
            if (CookRecipe[i].Id < RecipeUnlock.Length)
            {
                RecipeUnlock[CookRecipe[i].Id] = true;
            }
        }

        for (int i = 0; i < ProcessRecipe.Count; i++)
        {
            if (ProcessRecipe[i].Id < RecipeUnlock.Length)
            {
                RecipeUnlock[ProcessRecipe[i].Id] = true;
            }
        }

        for (int i = 0; i < OtherRecipe.Count; i++)
        {
            if (OtherRecipe[i].Id < RecipeUnlock.Length)
            {
                RecipeUnlock[OtherRecipe[i].Id] = true;
            }
        }
    }

    /// <summary>
    /// Grows the array to the current maximum while keeping existing flags; for example, 50 stored
    /// flags and a maximum of 60 copy the 50 and leave indices 50 to 59 false.
    /// </summary>
    private void CheckNewIngredients()
    {
        if (IngredientUnlock.Length < GameDataInitiator.Instance.GetMaxIDIngredients())
        {
            bool[] newBoolList = new bool[GameDataInitiator.Instance.GetMaxIDIngredients()];
            IngredientUnlock.CopyTo(newBoolList, 0);
            IngredientUnlock = newBoolList;
        }
    }

    private void CheckNewRecipes()
    {
        if (RecipeUnlock.Length < GameDataInitiator.Instance.GetMaxIDRecipes())
        {
            bool[] newBoolList = new bool[GameDataInitiator.Instance.GetMaxIDRecipes()];
            RecipeUnlock.CopyTo(newBoolList, 0);
            RecipeUnlock = newBoolList;
        }
    }

    /// <summary>
    /// Each of the four monster arrays is grown separately, since each may have been stored at a
    /// different length.
    /// </summary>
    private void CheckNewMonsters()
    {
        if (MonsterUnlock.Length < GameDataInitiator.Instance.GetMaxIDMonsters())
        {
            bool[] newBoolList = new bool[GameDataInitiator.Instance.GetMaxIDMonsters()];
            MonsterUnlock.CopyTo(newBoolList, 0);
            MonsterUnlock = newBoolList;
        }

        if (MonsterPerfect.Length < GameDataInitiator.Instance.GetMaxIDMonsters())
        {
            bool[] newBoolList = new bool[GameDataInitiator.Instance.GetMaxIDMonsters()];
            MonsterPerfect.CopyTo(newBoolList, 0);
            MonsterPerfect = newBoolList;
        }

        if (MonsterRare.Length < GameDataInitiator.Instance.GetMaxIDMonsters())
        {
            bool[] newBoolList = new bool[GameDataInitiator.Instance.GetMaxIDMonsters()];
            MonsterRare.CopyTo(newBoolList, 0);
            MonsterRare = newBoolList;
        }

        if (MonsterRarePerfect.Length < GameDataInitiator.Instance.GetMaxIDMonsters())
        {
            bool[] newBoolList = new bool[GameDataInitiator.Instance.GetMaxIDMonsters()];
            MonsterRarePerfect.CopyTo(newBoolList, 0);
            MonsterRarePerfect = newBoolList;
        }
    }

    /// <summary>
    /// Orders stacks by higher Type first, then lower Id, then fuller stack first; for example, two
    /// stacks of id 3 holding 99 and 40 list the 99 first.
    /// </summary>
    private void SortInventory()
    {
        IngredientInventory.Sort((x, y) =>
        {
            Ingredient ingX = GameDataInitiator.Instance.IngredientsList.GetIngredient(x.Id);
            Ingredient ingY = GameDataInitiator.Instance.IngredientsList.GetIngredient(y.Id);

            if (ingX.Type > ingY.Type)
            {
                return -1;
            }
            else if (ingX.Type == ingY.Type)
            {
                if (x.Id == y.Id)
                {
                    if (x.Quantity > y.Quantity)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else if (x.Id < y.Id)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 1;
            }

        });
    }

    /// <summary>
    /// Each recipe list is ordered by ascending Id.
    /// </summary>
    private void SortRecipe()
    {
        BoilRecipe.Sort(CompareById);
        CookRecipe.Sort(CompareById);
        ProcessRecipe.Sort(CompareById);
        OtherRecipe.Sort(CompareById);
    }

    private int CompareById(Item x, Item y)
    {
        if (x.Id < y.Id)
        {
            return -1;
        }

        return 1;
    }

    /// <summary>
    /// Marks the inventory bought and sets LastIngredientSlot without saving; the change is stored
    /// only by the next Save.
    /// </summary>
    public void SetLastIngredientSlot(int slot)
    {
        HasBoughtInventory = true;
        LastIngredientSlot = slot;
    }
}
