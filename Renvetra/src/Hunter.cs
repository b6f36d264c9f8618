using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

/// <summary>
/// A hunting map the player owns, at its bought level (1 when just bought).
/// </summary>
[Serializable]
public class HunterMap
{
    public int Id;
    public int Level;
}

/// <summary>
/// The hunter's maps and where he hunts, stored under "mr_hunter". Sent to a map, he checks his
/// catch every CheckPointHours: each check catches, with the map's chance, the meat of one of the
/// map's monsters. The market buys and upgrades the maps (UpgradeMap).
/// </summary>
[Serializable]
public class Hunter
{
    public const int CheckPointHours = 1;

    public List<HunterMap> Maps = new List<HunterMap>();
    public int CurrentMapId = -1;
    /// <summary>
    /// When the hunter last checked his catch (or set out), as UTC text.
    /// </summary>
    public string LastCheck;

    public void Init()
    {
        string data = LocalStorageRepository.GetString("mr_hunter", JsonUtility.ToJson(this));
        JsonUtility.FromJsonOverwrite(data, this);
    }

    public void Save()
    {
        LocalStorageRepository.SetString("mr_hunter", JsonUtility.ToJson(this));
    }

    /// <summary>
    /// The map's bought level, 0 when it is not owned.
    /// </summary>
    public int GetMapLevel(int id)
    {
        HunterMap map = Maps.Find(m => m.Id == id);
        return map == null ? 0 : map.Level;
    }

    /// <summary>
    /// Catch chance in percent: the map's base chance plus 3 points per level above 1.
    /// </summary>
    public int GetMapProbability(int id)
    {
        HunterDungeon dungeon = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[id];
        float bonus = (GetMapLevel(id) - 1) * 3f / 100f;
        return Mathf.RoundToInt(((float)dungeon.Probability + bonus) * 100);
    }

    /// <summary>
    /// Buys the map at level 1, or raises an owned one a level.
    /// </summary>
    public void UpgradeMap(int id)
    {
        HunterMap map = Maps.Find(m => m.Id == id);
        if (map == null)
            Maps.Add(new HunterMap { Id = id, Level = 1 });
        else
            map.Level++;
        Save();
    }

    public void SetUpMap(int id)
    {
        CurrentMapId = id;
        LastCheck = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        Save();
    }

    public DateTime GetNearestCheckPoint()
    {
        return Convert.ToDateTime(LastCheck, CultureInfo.InvariantCulture).AddHours(CheckPointHours);
    }

    public bool IsCatchReady()
    {
        return CurrentMapId != -1 && DateTime.UtcNow >= GetNearestCheckPoint();
    }

    /// <summary>
    /// Checks the catch: with the map's chance it holds one of its monsters' meat, which goes to the
    /// inventory (the meat's base drop plus 2 per level above 1) and is returned with that quantity
    /// as BaseDropQty; otherwise null. The next checkpoint counts from now.
    /// </summary>
    public Ingredient CheckCatch()
    {
        LastCheck = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        Save();

        if (UnityEngine.Random.Range(0, 100) >= GetMapProbability(CurrentMapId))
            return null;

        HunterDungeon dungeon = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[CurrentMapId];
        int floorId = dungeon.DungeonId[UnityEngine.Random.Range(0, dungeon.DungeonId.Length)];
        DungeonFloor floor = GameDataInitiator.Instance.FloorsList.Floors[floorId];
        Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[floor.MonsterId];
        Ingredient meat = new Ingredient(GameDataInitiator.Instance.IngredientsList.GetIngredient(monster.IngredientId));
        meat.BaseDropQty = meat.BaseDropQty + (GetMapLevel(CurrentMapId) - 1) * 2;
        PlayerDataController.Instance.Inventory.AddIngredient(meat.Id, meat.BaseDropQty);
        return meat;
    }
}
