/*
 * Holds the player's experience, coins, gems, equipment, dungeon stars and equipment unlocks, and
 * saves them as JSON under one key after each change. Init sizes the arrays and marks the sword as
 * unset. LoadPlayerData then overlays the saved copy, grants starter items once, pads arrays and
 * derives level and next-level cost from Exp. Level and next cost live in private fields, which
 * JsonUtility does not serialize, so they are recomputed on every load. Gaining experience can
 * chain level-ups, each granting recipes, gems and full energy and raising OnLevelUp.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using System.Globalization;

public class PlayerData
{
    public ObscuredInt Exp;
    public ObscuredInt Money;
    public ObscuredInt PremiumMoney;
    public ObscuredInt PremiumByIAP;
    public ObscuredInt SwordId;
    public List<Item> Equips;
    public ObscuredInt[] DungeonStars;
    public ObscuredBool[] UnlockEquips;
    public string FirstLogin;

    /// <summary>
    /// True once the player is at the highest level in the table; AddExp then ignores further
    /// experience.
    /// </summary>
    public ObscuredBool IsMaxLevel = false;
    /// <summary>
    /// Guards the one-time starting gem grant and is saved with the other fields.
    /// </summary>
    public ObscuredBool HasInitDiamond = false;

    bool _isLoaded;
    int _nextExp;
    int _level;

    public UnityAction OnDataChanged = delegate
    {
    };

    public UnityAction<ObscuredInt> OnPremiumChanged = delegate (ObscuredInt addedPremium)
    {
    };

    public UnityAction<ObscuredInt> OnMoneyChanged = delegate (ObscuredInt addedMoney)
    {
    };

    public UnityAction<ObscuredInt, float> OnExpAdded = delegate (ObscuredInt level, float target)
    {
    };

    public UnityAction<ObscuredInt> OnLevelUp = delegate (ObscuredInt level)
    {
    };

    public bool IsLoaded
    {
        get { return _isLoaded; }
    }

    public int Level
    {
        get { return _level; }
    }

    public void Init()
    {
        Equips = new List<Item>();
        DungeonStars = new ObscuredInt[GameDataInitiator.Instance.GetMaxIDDungeon()];
        UnlockEquips = new ObscuredBool[GameDataInitiator.Instance.GetMaxIDEquips()];

        for (int i = 0; i < UnlockEquips.Length; i++)
        {
            UnlockEquips[i] = false;
        }

        // -1 marks that no sword is set yet; a saved SwordId overwrites it during load.
        SwordId = -1;
        LoadPlayerData();
    }

    void LoadPlayerData()
    {
        ObscuredString user_data = LocalStorageRepository.GetString("mr_player_data", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(user_data, this);

        // New players, and saves without equipment, get equipment 0 equipped and unlocked;
        // AddEquipment also saves.
        if (SwordId == -1 || Equips.Count == 0)
        {
            //give new player a sword
            SwordId = 0;
            AddEquipment((int)SwordId);
        }

        if (FirstLogin == null || FirstLogin == string.Empty)
        {
            // Stored as invariant text; it is written out only by a later Save.
            FirstLogin = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        }

        if (!HasInitDiamond)
        {
            // The flag is set before AddPremiumMoney so the save inside that call stores it and
            // the grant happens once.
            HasInitDiamond = true;
            AddPremiumMoney(Constant.INIT_DIAMOND);
        }

        CheckNewEquips();
        CheckNewDungeon();

        InitLevel();

        InitNextExp();

        _isLoaded = true;
    }

    void InitLevel()
    {
        // Takes the last level whose cost Exp has reached and stops at the first it has not, so it
        // relies on keys enumerating in ascending order. Example: costs {1:0, 2:100, 3:250} with
        // Exp 180 give level 2. If Exp is below every cost, level stays 0.
        foreach (int key in GameDataInitiator.Instance.LevelList.Levels.Keys)
        {
            int cost = GameDataInitiator.Instance.LevelList.Levels[key];
            if (Exp >= cost)
                _level = key;
            else
                break;
        }
    }

    void InitNextExp()
    {
        // With no entry for the next level the player is at max level, and _nextExp keeps its last
        // value.
        if (GameDataInitiator.Instance.LevelList.Levels.ContainsKey(Level + 1))
        {
            _nextExp = GameDataInitiator.Instance.LevelList.Levels[Level + 1];
            IsMaxLevel = false;
        }
        else
        {
            this.IsMaxLevel = true;
        }
    }

    public void AddExp(ObscuredInt value)
    {
        if (this.IsMaxLevel)
        {
            return;
        }

        Exp += value;
        // Only reaching the next cost triggers level-ups; the save and events run either way.
        if (!this.IsMaxLevel && Exp >= _nextExp)
        {
            InitLevelUp();
        }

        Save();

        OnExpAdded(this._level, GetExpPercentage());
        OnDataChanged();
    }

    public void AddMoney(ObscuredInt value)
    {
        Money += value;
        Save();

        OnMoneyChanged(value);
    }

    public void AddPremiumMoney(ObscuredInt value)
    {
        PremiumMoney += value;
        Save();


        OnDataChanged();
        OnPremiumChanged(value);
    }

    public void AddPremiumByIAP(ObscuredInt value)
    {
        PremiumByIAP += value;
        Save();
    }

    public void AddPremiumByLoginReward()
    {
        // The stored flag limits this 100-gem grant to once while the flag stays set; it is
        // written after the grant is saved.
        bool first_login = (int)LocalStorageRepository.GetInt("mr_fb_login", 0) == 0;

        if (first_login)
        {
            Debug.Log("Add diamond to: 100\n" +
                      "Premium Coin:" + PremiumMoney);
            PremiumMoney += 100;
            Save();

            OnDataChanged();
            OnPremiumChanged(100);

            LocalStorageRepository.SetInt("mr_fb_login", 1);
        }
    }

    private void InitLevelUp()
    {
        // Loops so one large gain can climb several levels, each with its own rewards. Example:
        // costs 2:100, 3:250, 4:500 at level 1 with Exp 300 reach level 3, and _nextExp becomes
        // 500.
        while (Exp >= _nextExp)
        {
            // After the last level InitNextExp sets IsMaxLevel while Exp still meets the old cost,
            // so this check ends the loop.
            if (this.IsMaxLevel)
            {
                break;
            }
            _level++;

            // Grants every level-up recipe whose minimum level equals the level just reached.
            foreach (int key in GameDataInitiator.Instance.RecipesList.LevelUpRecipes.Keys)
            {
                Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(key);
                if (recipe.MinLevel == _level)
                {
                    PlayerDataController.Instance.Inventory.AddRecipe(key);
                }
            }

            InitNextExp();

            PlayerDataController.Instance.PlayerData.AddPremiumMoney(Constant.LEVEL_UP_DIAMOND);
            PlayerDataController.Instance.PlayerEnergy.MaxEnergy();
            OnLevelUp(_level);

            MyAnalytics.Instance.SendLevelUp(_level);
        }
    }

    public void Save()
    {
        string data = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_data", data);
    }

    public float GetExpPercentage()
    {
        if (IsMaxLevel)
        {
            return 1;
        }

        if ((_nextExp - Exp) < 0)
            return 0;

        // Fraction of the current level's span that is done. Example: level 2 costs 100, level 3
        // costs 250, Exp 180: 70/150 remains, so about 0.53 is returned.
        float division = (float)(_nextExp - Exp) / (float)(_nextExp - GameDataInitiator.Instance.LevelList.Levels[Level]);
        return 1 - division;
    }

    public int GetRemainingExp()
    {
        if (IsMaxLevel)
        {
            return 1;
        }

        if ((_nextExp - Exp) < 0)
            return 0;

        return _nextExp - Exp;
    }

    public int GetNextExp()
    {
        return _nextExp;
    }

    public int GetExpRange()
    {
        if (IsMaxLevel)
        {
            return 1;
        }

        // At level 0 the whole next cost is the span, with no lookup of Levels[0].
        if (Level == 0)
        {
            return _nextExp;
        }

        return _nextExp - GameDataInitiator.Instance.LevelList.Levels[Level];
    }

    public void ChangeSword(int id)
    {
        if (!UnlockEquips[id])
        {
            Debug.Log("Equipment is still locked");
            return;
        }

        SwordId = id;
    }

    /// <summary>
    /// Sets the sword without the unlock check that ChangeSword makes.
    /// </summary>
    public void ChangeEventSword(int id)
    {
        SwordId = id;
    }

    public void AddEquipment(int id)
    {
        int index_equip = SearchEquip(id);

        // The first copy creates the entry at quantity 1 and unlocks the id; later copies raise
        // the quantity.
        if (index_equip == -1)
        {
            Item new_data = new Item();
            new_data.Id = id;
            new_data.Quantity = 1;
            Equips.Add(new_data);

            UnlockEquips[id] = true;
        }
        else
        {
            Equips[index_equip].Quantity++;

            // A quantity at or above the number of buy prices counts as fully upgraded and adds a
            // point to the FullUpgrade achievement.
            if (Equips[index_equip].Quantity >= GameDataInitiator.Instance.EquipList.Equips[id].BuyPrice.Length)
            {
                PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.FullUpgrade, 1);
            }
        }

        Save();
    }

    public int SearchEquip(int id)
    {
        int index = -1;

        // Keeps scanning, so a repeated id resolves to its last entry; -1 means not owned.
        for (int i = 0; i < Equips.Count; i++)
        {
            if (Equips[i].Id == id)
            {
                index = i;
            }
        }

        return index;
    }

    public int GetEquipLevel(int equipId)
    {
        int index = SearchEquip(equipId);
        if (index != -1)
        {
            return Equips[index].GetQty();
        }

        return 0;
    }

    public void AddStar(int dungeonId, int stars)
    {
        // Keeps only the best star count per dungeon.
        if (DungeonStars[dungeonId] < stars)
        {
            DungeonStars[dungeonId] = stars;
            Save();
        }
    }

    public bool IsDungeonSkipable(int dungeonId)
    {
        // Skippable only with exactly as many stars as Constant.STAR has entries.
        if (DungeonStars[dungeonId] == Constant.STAR.Length)
            return true;
        else
            return false;
    }

    public void CheckNewEquips()
    {
        if (UnlockEquips.Length < GameDataInitiator.Instance.GetMaxIDEquips())
        {
            ObscuredBool[] new_data = new ObscuredBool[GameDataInitiator.Instance.GetMaxIDEquips()];
            UnlockEquips.CopyTo(new_data, 0);
            this.UnlockEquips = new_data;
        }
    }

    public void CheckNewDungeon()
    {
        if (DungeonStars.Length < GameDataInitiator.Instance.GetMaxIDDungeon())
        {
            ObscuredInt[] new_data = new ObscuredInt[GameDataInitiator.Instance.GetMaxIDDungeon()];
            DungeonStars.CopyTo(new_data, 0);
            this.DungeonStars = new_data;
        }
    }

    public int GetMaxedEquipQty()
    {
        int qty = 0;

        for (int i = 0; i < Equips.Count; i++)
        {
            if (Equips[i].Quantity >= GameDataInitiator.Instance.EquipList.Equips[(int)Equips[i].Id].BuyPrice.Length)
            {
                qty++;
            }
        }

        return qty;
    }
}
