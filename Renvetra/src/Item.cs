using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// An id with a quantity, saved inside the player JSON: an inventory stack, an owned recipe, an
/// equip (Quantity is its level) or achievement points.
/// </summary>
[System.Serializable]
public class Item
{
    public ObscuredInt Id;
    public ObscuredInt Quantity;

    /// <summary>
    /// A negative qty takes away.
    /// </summary>
    public void AddQuantity(int qty)
    {
        Quantity += qty;
    }

    public int GetQty()
    {
        return Quantity;
    }
}
