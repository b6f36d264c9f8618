/*
 * Keeps a fixed row of gift slots, each holding an ingredient id or -1 for free, and fills it with
 * raw, static ingredients that the player's level has unlocked. Init must run first: it builds
 * free slots, overwrites them from the saved JSON, pads and compacts them, then reports the row
 * through OnGiftChanged. CheckType then adds either a small normal batch or a 60-item golden
 * batch, the golden one once LastGoldenTime is an hour old. IsResting gates visits with a
 * 45-second cooldown from StartTime, and changes to slots or timestamps are written back through
 * Save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
public class Fairy 
{
    /// <summary>
    /// Whole seconds since 2000-01-01, set by each normal batch; IsResting measures the cooldown
    /// from it.
    /// </summary>
    public int StartTime;
    /// <summary>
    /// Slot row where -1 marks a free slot and any other value is an ingredient id.
    /// </summary>
    public int[] GiftIds;
    /// <summary>
    /// Invariant-culture text of a UTC time; IsGolden and GetGoldWaitingTime parse it back with the
    /// same culture.
    /// </summary>
    public string LastGoldenTime;

    /// <summary>
    /// Start as empty lambdas so Invoke works even when no listener has been added.
    /// </summary>
    public UnityAction<int[]> OnGiftChanged = (int[] gifts) => { };
    public UnityAction<int, int> OnGiftAdded = (int index, int id) => { };

    /// <summary>
    /// Private fields without SerializeField are not written by JsonUtility, so these limits come
    /// from the code, not from the save.
    /// </summary>
    private float _coolDown;
    private float _goldenDelay = 3600f;
    private int _maxGifts = 100;
    private int _goldenGiftsQty = 60;

    public Fairy() 
    {
        _coolDown = 45f;
    }

	public void Init()
	{
		GiftIds = new int[_maxGifts];
        for (int i = 0; i < GiftIds.Length; ++i) 
        {
            GiftIds[i] = -1;
        }
        LastGoldenTime = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);

        // The current state serves as the fallback JSON, so with no save the 100 free slots and
        // the current LastGoldenTime stay as they are.
        string json = LocalStorageRepository.GetString("mr_fairy", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(json, this);

        bool isTutorial = LocalStorageRepository.GetInt("mr_fairy_tutorial", 0) == 1;
        // Unless the stored flag equals 1, LastGoldenTime is pushed 3600.5 seconds back, so
        // IsGolden already returns true after this load.
        if (!isTutorial)
        {
            LastGoldenTime = DateTime.UtcNow.AddSeconds(-(_goldenDelay + 0.5f)).ToString(CultureInfo.InvariantCulture);
        }

        // An older save with fewer slots is padded to 100; the new tail holds -1, free slots.
        if (GiftIds.Length < _maxGifts) 
        {
            // Example: a save with 80 slots gets indexes 80 to 99 set to -1, then CopyTo fills 0
            // to 79 with the old ids.
            int[] newGiftIds = new int[_maxGifts];
            for (int i = GiftIds.Length; i < _maxGifts; ++i)
            {
                newGiftIds[i] = -1;
            }
            GiftIds.CopyTo(newGiftIds, 0);
            GiftIds = newGiftIds;
        }

        RearrangeGifts();
        OnGiftChanged.Invoke(GiftIds);
	}

    public void CheckType()
    {
        if (IsGolden())
        {
            GenerateGoldenIngredients();
        }
        else
        {
            GenerateIngredients();
        }
    }

	public void GenerateIngredients()
	{   
        TimeSpan timeDiff = DateTime.UtcNow - new DateTime(2000, 1, 1);
        StartTime = (int)timeDiff.TotalSeconds;

        // The int overload excludes the upper bound, so 2 to 4 copies of a single ingredient id
        // are added.
        int qty = UnityEngine.Random.Range(2, 5);
        int ingredientId = GenerateIngredientId();
        for (int i = 0; i < qty; ++i)
        {
            AddIngredient(ingredientId);
        }
        Save();

        PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.FairyHunt, 1);
	}

    /// <summary>
    /// Fills the lowest free slot and reports its index; when no slot holds -1 the id is not stored
    /// and no event fires.
    /// </summary>
    private void AddIngredient(int id)
    {
        for (int i = 0; i < GiftIds.Length; ++i)
        {
            if (GiftIds[i] == -1)
            {
                GiftIds[i] = id;
                OnGiftAdded.Invoke(i, id);
                break;
            }
        }
    }

	/// <summary>
	/// Moves one unit into the inventory and frees the slot, which stays a gap until RearrangeGifts
	/// runs; a free slot is left as is.
	/// </summary>
	public void GetIngredient(int index)
	{
        if (GiftIds[index] != -1) {
            PlayerDataController.Instance.Inventory.AddIngredient(GiftIds[index], 1);
            GiftIds[index] = -1;
            Save();
        }
	}

    private int GenerateIngredientId()
    {
        List<int> ingredientIds = GetAvailableIngredients();
        int randomIndex = UnityEngine.Random.Range(0, ingredientIds.Count);
        return ingredientIds[randomIndex];
    }

    public void GenerateGoldenIngredients()
    {
        // Stamped first, which starts the next one-hour wait and makes IsGolden false right away.
        LastGoldenTime = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        int[] ingredientIds = GetGoldenIngredients();
        for (int i = 0; i < ingredientIds.Length; ++i)
        {
            AddIngredient(ingredientIds[i]);
        }
        Save();

        PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.FairyHunt, 1);
    }

    private int[] GetGoldenIngredients()
    {
        int[] goldenIds = new int[_goldenGiftsQty];
        List<int> ingredientIds = GetAvailableIngredients();
        int[] idsArr = ingredientIds.ToArray();
        // Each of the 60 picks is independent, so one id can appear many times.
        for (int i = 0; i < _goldenGiftsQty; ++i)
        {
            int randomIndex = UnityEngine.Random.Range(0, idsArr.Length);
            goldenIds[i] = idsArr[randomIndex];
        }
        return goldenIds;
    }

    private List<int> GetAvailableIngredients()
    {
        List<int> ingredientIds = new List<int>();
        foreach (int id in GameDataInitiator.Instance.IngredientsList.Ingredients.Keys)
        {
            if (!IsIngredientInvalid(id))
            {
                ingredientIds.Add(id);
            }
        }

        return ingredientIds;
    }

    /// <summary>
    /// Rejects an id missing from the table, not raw, not of type Static, or above the player's
    /// level.
    /// </summary>
    private bool IsIngredientInvalid(int randomId)
    {
        if (!GameDataInitiator.Instance.IngredientsList.HasIngredient(randomId))
        {
            return true;
        }
        if (!GameDataInitiator.Instance.IngredientsList.GetIngredient(randomId).IsRaw)
        {
            return true;
        }
        if (GameDataInitiator.Instance.IngredientsList.GetIngredient(randomId).Type != IngredientInfo.IngredientType.Static)
        {
            return true;
        }
        if (PlayerDataController.Instance.PlayerData.Level < GameDataInitiator.Instance.IngredientsList.GetIngredient(randomId).UnlockLevel) 
        {
            return true;
        }
        return false;
    }

	public bool IsResting()
	{
		TimeSpan timeDiff = DateTime.UtcNow - new DateTime(2000, 1, 1);

		// Example: StartTime 1000 and now 1030 gives 30, under 45, so it is resting; at 1045 it is
		// not.
		if ((int)timeDiff.TotalSeconds - StartTime >= _coolDown) {
			return false;
		}
		return true;
	}

    public void Save()
    {
        string json = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_fairy", json);
    }

    public float GetCoolDown()
    {
        return _coolDown;
    }
    /// <summary>
    /// Stable compaction: ids keep their order and move to the front, so [5, -1, 7, -1] becomes [5,
    /// 7, -1, -1].
    /// </summary>
    public void RearrangeGifts()
    {
        int[] resultGift = new int[GiftIds.Length];

        int resultCount = 0;
        for (int i = 0, iend = GiftIds.Length; i < iend; ++i)
        {
            if (GiftIds[i] != -1)
            {
                resultGift[resultCount] = GiftIds[i];
                resultCount += 1;
            }
        }

        for (int i = resultCount, iend = resultGift.Length; i < iend; ++i)
        {
            resultGift[i] = -1;
        }

        GiftIds = resultGift;

        Save();
    }

    public bool IsGolden()
    {
        bool rVal = false;
        DateTime now = DateTime.UtcNow;
        // Written and parsed with the invariant culture, so a change of the device's culture
        // still reads it.
        DateTime lastGold = Convert.ToDateTime(LastGoldenTime, CultureInfo.InvariantCulture);
        // Example: golden at 12:00:00 UTC gives 3599 s and false at 12:59:59, then 3600 s and true
        // at 13:00:00.
        if ((float)(now - lastGold).TotalSeconds >= _goldenDelay)
        {
            rVal = true;
        }

        return rVal;
    }

    public float GetGoldWaitingTime()
    {
        DateTime now = DateTime.UtcNow;
        DateTime lastGold = Convert.ToDateTime(LastGoldenTime, CultureInfo.InvariantCulture);
        DateTime expiredGold = lastGold.AddSeconds(_goldenDelay);
        // Turns negative once the golden batch is due, the same moment IsGolden turns true.
        return (float)(expiredGold - now).TotalSeconds;
    }

    public void ForceGold()
    {
        DateTime now = DateTime.UtcNow;
        // Backdating both times makes IsGolden true and IsResting false, so the next CheckType
        // gives a golden batch at once.
        LastGoldenTime = now.AddSeconds(-(_goldenDelay + 10)).ToString(CultureInfo.InvariantCulture);
        TimeSpan timeDiff = DateTime.UtcNow.AddSeconds(-_coolDown) - new DateTime(2000, 1, 1);
        StartTime = (int)timeDiff.TotalSeconds;
        Save();
    }
}
