/*
 * Keeps one persistent copy of every game data table across scenes. The first instance survives
 * scene loads and builds all tables in Awake; any later copy destroys its own GameObject. Load
 * fills nine lists from a null buffer and six from parameterless constructors, then raises
 * IsLoaded, which other scripts wait on before reading the tables. The GetMax methods turn each
 * table's keys into an array size through MaxId.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton holding every game data table. The FlatBuffers lists are given a null
/// buffer, so each one reads its bundled Resources "Data/..." table.
/// </summary>
public class GameDataInitiator : MonoBehaviour
{
    private static GameDataInitiator _instance;
    public static GameDataInitiator Instance
    {
        get { return _instance; }
    }

    public IngredientsList IngredientsList;
    public RecipesList RecipesList;
    public OrderList OrderList;
    public MonsterList MonsterList;
    public EquipList EquipList;
    public FloorsList FloorsList;
    public LevelList LevelList;
    public FairySkinList FairySkinList;
    public EventMonsterList EventMonsterList;

    public HunterDungeonList HunterDungeonList;
    public TailorList TailorList;
    public DialogueList DialogueList;
    public CustomerList CustomerList;
    public SpecialOfferMaxList OfferMaxList;
    public SpecialOfferLevelList OfferByLevelList;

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
            Load();
        }
        else
        {
            // The whole duplicate GameObject goes, and its OnDestroy leaves the first instance
            // registered since the slot is not its own.
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Load()
    {
        IngredientsList = new IngredientsList(null);
        RecipesList = new RecipesList(null);
        OrderList = new OrderList(null);
        MonsterList = new MonsterList(null);
        EquipList = new EquipList(null);
        FloorsList = new FloorsList(null);
        LevelList = new LevelList(null);
        FairySkinList = new FairySkinList(null);
        EventMonsterList = new EventMonsterList(null);

        HunterDungeonList = new HunterDungeonList();
        TailorList = new TailorList();
        DialogueList = new DialogueList();
        CustomerList = new CustomerList();
        OfferMaxList = new SpecialOfferMaxList();
        OfferByLevelList = new SpecialOfferLevelList();

        // Set only after every table above is built, so a waiter that sees it true finds no list
        // still null.
        _isLoaded = true;
    }

    // Each GetMax… is the largest id + 1: callers size arrays with it and index them by id.

    /// <summary>
    /// Covers the cooked dishes too, since a recipe's FoodResultId indexes the ingredient arrays.
    /// </summary>
    public int GetMaxIDIngredients()
    {
        // Example: ingredient ids up to 40 and dish ids up to 55 give 56, so one array of that
        // size holds both.
        return System.Math.Max(MaxId(IngredientsList.Ingredients.Keys), MaxId(IngredientsList.RecipeIngredients.Keys));
    }

    public int GetMaxIDRecipes()
    {
        return MaxId(RecipesList.Recipes.Keys);
    }

    public int GetMaxIDMonsters()
    {
        return MaxId(MonsterList.Monsters.Keys);
    }

    public int GetMaxIDEquips()
    {
        return MaxId(EquipList.Equips.Keys);
    }

    public int GetMaxIDDungeon()
    {
        return MaxId(FloorsList.Floors.Keys);
    }

    public int GetMaxFairySkin()
    {
        return MaxId(FairySkinList.Fairies.Keys);
    }

    public int GetMaxCustomer()
    {
        return MaxId(CustomerList.Customers.Keys);
    }

    static int MaxId(IEnumerable<int> ids)
    {
        // Starting at 0 makes an empty key set give 0; ids {0, 3, 7} give 8, and a negative id
        // never raises it.
        int max = 0;
        foreach (int id in ids)
        {
            if (id + 1 > max)
                max = id + 1;
        }
        return max;
    }
}
