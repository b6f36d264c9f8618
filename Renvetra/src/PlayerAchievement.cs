/*
 * Keeps progress and claimed prize tiers for each achievement, both indexed by achievement id, and
 * stores them as JSON under one key. Init creates one progress item per achievement in the
 * repository. Load overlays the saved copy and pads it to the current count. AddAchievement raises
 * progress, and ClaimAchievement pays the next tier's prize and counts it.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;

public class PlayerAchievement
{
    /// <summary>
    /// AddAchievement uses these values as indexes into Achievements, so each value must match its
    /// achievement's position in the repository.
    /// </summary>
    public enum AchievementType
    {
        PerfectBattle = 0,
        Login = 1,
        FairyHunt = 2,
        RecipeLearnt = 3,
        HunterCheck = 4,
        DishMade = 5,
        SubOrder = 6,
        FullUpgrade = 7,
        EnterDungeon = 8,
        SuperBlock = 9,
        DefeatRare = 10,
        PerfectRare = 11
    }

    /// <summary>
    /// Raised after every accepted AddAchievement, once progress is saved.
    /// </summary>
    public UnityAction OnPointAdded = delegate
    {
    };

    public Item[] Achievements;
    /// <summary>
    /// Number of prize tiers already claimed for each achievement; starts at 0.
    /// </summary>
    public int[] AchievedItems;

    public void Init()
    {
        Achievements = new Item[AchievementRepo.Instance.Achievements.Length];
        AchievedItems = new int[AchievementRepo.Instance.Achievements.Length];

        for (int i = 0; i < Achievements.Length; i++)
        {
            this.Achievements[i] = new Item();
            this.Achievements[i].Id = i;
        }

        Load();
    }

    private void Load()
    {
        ObscuredString data = LocalStorageRepository.GetString("mr_player_achievement", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(data, this);

        CheckNewAchievement();
    }

    public void Save()
    {
        string json = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_achievement", json);
    }

    public void AddAchievement(AchievementType type, int qty)
    {
        // Types beyond the current achievement count are ignored without saving.
        if ((int)type >= Achievements.Length)
        {
            return;
        }

        this.Achievements[(int)type].AddQuantity(qty);
        Save();
        OnPointAdded();
    }

    public LoginItem ClaimAchievement(int id)
    {
        // The claimed count is also the index of the next unclaimed prize: with two tiers claimed,
        // Prize[2] is paid.
        int level = AchievedItems[id];
        LoginItem item = AchievementRepo.Instance.Achievements[id].Prize[level];

        // Prize types other than coin, gem and elixir pay nothing here but still advance the tier.
        if (item.Type == LoginRepo.LoginBonusType.COIN)
        {
            PlayerDataController.Instance.PlayerData.AddMoney(item.Quantity);
        }
        else if (item.Type == LoginRepo.LoginBonusType.GEM)
        {
            PlayerDataController.Instance.PlayerData.AddPremiumMoney(item.Quantity);
        }
        else if (item.Type == LoginRepo.LoginBonusType.ELIXIR)
        {
            PlayerDataController.Instance.PlayerEnergy.AddElixir((int)item.Quantity);
        }

        this.AchievedItems[id]++;

        Save();

        return item;
    }

    public int GetCurrentPoint(int id)
    {
        return (int)this.Achievements[id].Quantity;
    }

    public int GetLevel(int id)
    {
        return this.AchievedItems[id];
    }

    private void CheckNewAchievement()
    {
        // Example: a save with 10 items and 12 achievements in the repository keeps the 10 and
        // adds fresh items with ids 10 and 11.
        if (Achievements.Length < AchievementRepo.Instance.Achievements.Length)
        {
            int old_length = Achievements.Length;
            Item[] new_data = new Item[AchievementRepo.Instance.Achievements.Length];
            Achievements.CopyTo(new_data, 0);
            for (int i = old_length; i < new_data.Length; i++)
            {
                new_data[i] = new Item();
                new_data[i].Id = i;
            }
            this.Achievements = new_data;
        }

        if (AchievedItems.Length < AchievementRepo.Instance.Achievements.Length)
        {
            int[] new_data = new int[AchievementRepo.Instance.Achievements.Length];
            AchievedItems.CopyTo(new_data, 0);
            this.AchievedItems = new_data;
        }
    }

    public void CheckPreviousRecipe()
    {
        int qty = 0;

        qty = PlayerDataController.Instance.Inventory.BoilRecipe.Count +
              PlayerDataController.Instance.Inventory.CookRecipe.Count +
              PlayerDataController.Instance.Inventory.OtherRecipe.Count +
              PlayerDataController.Instance.Inventory.ProcessRecipe.Count;

        // Raises learned-recipe progress to the total across the four recipe lists but never
        // lowers it. Nothing is saved here, so the value is stored by the next Save.
        if (Achievements[(int)PlayerAchievement.AchievementType.RecipeLearnt].Quantity < qty)
        {
            Achievements[(int)PlayerAchievement.AchievementType.RecipeLearnt].Quantity = qty;
        }
    }

    public void CheckPreviousWeapon()
    {
        int maxed_sword = PlayerDataController.Instance.PlayerData.GetMaxedEquipQty();
        // Same rule for fully upgraded equipment, counted by GetMaxedEquipQty.
        if (Achievements[(int)PlayerAchievement.AchievementType.FullUpgrade].Quantity < maxed_sword)
        {
            Achievements[(int)PlayerAchievement.AchievementType.FullUpgrade].Quantity = maxed_sword;
        }
    }
}
