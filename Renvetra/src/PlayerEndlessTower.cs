/*
 * Keeps a player's endless tower run and saves it as JSON in local storage under one key after
 * every change. The run covers remaining chances, floor, HP percentage, the current event monster,
 * score and period ids. Init loads it, and RefreshChance refills chances daily. UseChance starts a
 * run on floor 1, AddFloor advances and rolls the next monster, and UpdatePeriod resets the run
 * when a new tower period begins.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Globalization;

public class PlayerEndlessTower
{
    public ObscuredString TowerPeriodId;
    public ObscuredString CoinPeriodId;
    public ObscuredInt Chance;
    public ObscuredString ChanceLastAdded;
    public ObscuredFloat HPPercentage;
    public ObscuredInt Floor;
    public ObscuredInt EventMonsterId;
    public ObscuredLong Score;
    
    private ObscuredInt _maxChance = 3;
    private bool _isLoaded;

    public ObscuredInt MaxChance => _maxChance;
    public bool IsLoaded => _isLoaded;
    
    public void Init()
    {
        Load();
    }

    private void Load()
    {
        // Using the current object's JSON as the fallback means a missing key leaves initializers
        // such as the limit of 3 chances in place.
        var data = (string)LocalStorageRepository.GetString("mr_player_tower", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(data, this);
        _isLoaded = true;
    }

    private void Save()
    {
        var data = JsonUtility.ToJson(this);
        LocalStorageRepository.SetString("mr_player_tower", data);
    }

    public void RefreshChance()
    {
        if (string.IsNullOrEmpty(ChanceLastAdded))
        {
            UpdateChance();
        }
        else
        {
            var chanceLastAdded = Convert.ToDateTime(ChanceLastAdded, CultureInfo.InvariantCulture);
            var isUpdate = (DateTime.UtcNow - chanceLastAdded).TotalHours >= 24d;
            if (isUpdate)
            {
                UpdateChance();
            }
        }
    }

    private void UpdateChance()
    {
        Chance = _maxChance;
        // The "d" format stores only the date, so RefreshChance counts 24 hours from that day's
        // midnight: a refill at 18:00 is due again at 00:00 the next day.
        ChanceLastAdded = DateTime.UtcNow.ToString("d", CultureInfo.InvariantCulture);
        Save();
    }

    /// <summary>
    /// Beli tiket untuk menambah kesempatan.
    /// </summary>
    public void BuyChance()
    {
        // Adding before UseChance leaves Chance unchanged overall and starts a fresh run at once.
        Chance++;
        UseChance();
    }

    /// <summary>
    /// Gunakan chance/tiket endless tower
    /// </summary>
    public bool UseChance()
    {
        if (Chance > 0)
        {
            Chance--;
            // reset
            HPPercentage = 100f;
            Floor = 0;
            Score = 0;
            AddFloor();
            Save();
            return true;
        }

        return false;
    }

    public void UpdateScore(long score)
    {
        Score = score;
        Save();
    }

    public void UpdateHealth(float health)
    {
        HPPercentage = health;
        Save();
    }

    public void AddFloor()
    {
        Floor++;

        // random monster
        var rnd = UnityEngine.Random.Range(0f, 100f);
        var pivot = 0f;
        // Walks the list from its end, giving each monster the range from pivot up to pivot plus
        // its Chance. With chances 50, 30, 20 in list order, a roll of 35 falls in 20-50 and picks
        // the middle one. If the roll is past the sum, EventMonsterId keeps its old value.
        for (var i = GameDataInitiator.Instance.EventMonsterList.EventMonsters.Count - 1; i >= 0; i--)
        {
            var monster = GameDataInitiator.Instance.EventMonsterList.EventMonsters[i];
            var target = pivot + monster.Chance;
            if (pivot <= rnd && rnd < target)
            {
                EventMonsterId = monster.Id;
                break;
            }

            pivot += monster.Chance;
        }

        Save();
    }

    public void UpdatePeriod(string periodId, bool isCoin)
    {
        if (string.IsNullOrEmpty(periodId)) return;
        if (isCoin)
        {
            if (CoinPeriodId != periodId)
            {
                CoinPeriodId = periodId;
                Save();
                return;
            }
        }
        else
        {
            if (TowerPeriodId != periodId)
            {
                TowerPeriodId = periodId;
                // UpdateChance saves once before Score is cleared, so the final Save is what
                // stores the cleared score.
                HPPercentage = 0f;
                Floor = 0;
                UpdateChance();
                Score = 0;
                Save();
                return;
            }
        }
    }
}
