using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A costume. Value is its effect: a fraction for Attack, Defense, KitchenSales and CookingTime,
/// a drop multiplier for HuntBonus.
/// </summary>
[System.Serializable]
public class Tailor
{
    public ObscuredInt Id;
    public TailorList.TailorType Type;
    public ObscuredFloat Value;
    public ObscuredInt Price;
}

/// <summary>
/// The costumes, keyed by id.
/// </summary>
public class TailorList
{
    /// <summary>
    /// Effect kinds, shared with the fairy skins' buff_type numbers in Data/faery.
    /// </summary>
    public enum TailorType
    {
        Attack = 0,
        Defense = 1,
        HuntBonus = 2,
        KitchenSales = 3,
        CookingTime = 4
    }

    public Dictionary<int, Tailor> Tailors;

    public TailorList()
    {
        Tailors = new Dictionary<int, Tailor>();
        Add(0, TailorType.Attack, 0.1f, 50);
        Add(1, TailorType.Defense, 0.1f, 50);
        Add(2, TailorType.HuntBonus, 1.2f, 80);
        Add(3, TailorType.KitchenSales, 0.1f, 60);
        Add(4, TailorType.CookingTime, 0.15f, 60);
        // Given by the costume offer rather than sold in the shop.
        Add(5, TailorType.Attack, 0.2f, 150);
    }

    void Add(int id, TailorType type, float value, int price)
    {
        Tailors.Add(id, new Tailor { Id = id, Type = type, Value = value, Price = price });
    }
}
