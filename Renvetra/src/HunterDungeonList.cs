using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A map the hunter can be sent to. BuyPrice[0] buys the map and each later entry buys the next
/// level, so BuyPrice.Length is the top map level.
/// </summary>
[System.Serializable]
public class HunterDungeon
{
    public ObscuredInt Id;
    /// <summary>
    /// Floors whose meat the hunter brings back.
    /// </summary>
    public ObscuredInt[] DungeonId;
    public ObscuredInt[] BuyPrice;
    public ObscuredInt UnlockLevel;
    /// <summary>
    /// Base catch chance as a fraction.
    /// </summary>
    public ObscuredFloat Probability;
}

/// <summary>
/// The hunter's maps, keyed by id; map 0 opens the hunter.
/// </summary>
public class HunterDungeonList
{
    public Dictionary<int, HunterDungeon> HunterDungeons;

    public HunterDungeonList()
    {
        HunterDungeons = new Dictionary<int, HunterDungeon>();
        Add(0, new ObscuredInt[] { 0 }, new ObscuredInt[] { 100, 150, 250 }, 1, 0.5f);
        Add(1, new ObscuredInt[] { 1 }, new ObscuredInt[] { 200, 300, 500 }, 2, 0.4f);
        Add(2, new ObscuredInt[] { 2 }, new ObscuredInt[] { 400, 600, 1000 }, 3, 0.3f);
        Add(3, new ObscuredInt[] { 3, 2 }, new ObscuredInt[] { 800, 1200, 2000 }, 4, 0.2f);
    }

    void Add(int id, ObscuredInt[] dungeonId, ObscuredInt[] buyPrice, int unlockLevel, float probability)
    {
        HunterDungeons.Add(id, new HunterDungeon
        {
            Id = id,
            DungeonId = dungeonId,
            BuyPrice = buyPrice,
            UnlockLevel = unlockLevel,
            Probability = probability
        });
    }
}
