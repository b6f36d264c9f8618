/*
 * Hands out a reward once per UTC day, tracked as a whole-day count since 2000-01-01 in
 * LastClickedTime. Init loads that count from local storage, IsAvailable compares it with today's
 * count, and ClaimGift or GetElixir stamp today and save it. ClaimGift adds a random quantity of a
 * random unlocked raw, static ingredient to the inventory and remembers the pick for GetGiftId and
 * GetQuantity.
 */
using System;

[System.Serializable]
public class Gnome
{
    public int LastClickedTime;

    /// <summary>
    /// Set only by GetIngredient and never saved, so a new instance reads 0 for both until a claim.
    /// </summary>
    private int _ingredientId;
    private int _quantity;

    public Gnome() {}

    public void Init()
    {
        LastClickedTime = 0;
        LoadData();
    }

    private void LoadData()
    {
        LastClickedTime = LocalStorageRepository.GetInt("mr_gnome_last_click", 0);
    }

    public bool IsAvailable()
    {
        // Counts whole days, so availability turns at the UTC day boundary, not 24 hours after a
        // click; a click at 23:59 on day 9000 allows another a minute later.
        int timeDiff = (int)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalDays;
        if (timeDiff - LastClickedTime >= 1)
        {
            return true;
        }
        return false;
    }

    public void ClaimGift()
    {
        LastClickedTime = (int)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalDays;
        GetIngredient();
        SaveData();
    }

    public void GetElixir()
    {
        LastClickedTime = (int)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalDays;
        PlayerDataController.Instance.PlayerEnergy.AddElixir(1);
        SaveData();
    }

    public void GetIngredient()
    {
        // Draws from 0 up to the IngredientUnlock length, exclusive, and redraws until
        // IsIngredientInvalid accepts the id.
        var randomId = UnityEngine.Random.Range(0, PlayerDataController.Instance.Inventory.IngredientUnlock.Length);
        while (IsIngredientInvalid(randomId))
        {
            randomId = UnityEngine.Random.Range(0, PlayerDataController.Instance.Inventory.IngredientUnlock.Length);
        }

        // Exclusive upper bound gives 10 to 30 units.
        int quantity = UnityEngine.Random.Range(10, 31);
        _ingredientId = randomId;
        _quantity = quantity;
        PlayerDataController.Instance.Inventory.AddIngredient(randomId, quantity);
    }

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

    private void SaveData()
    {
        LocalStorageRepository.SetInt("mr_gnome_last_click", LastClickedTime);
    }

    public int GetGiftId()
    {
        return _ingredientId;
    }

    public int GetQuantity()
    {
        return _quantity;
    }
}
