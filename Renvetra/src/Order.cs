using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Catalogue entry copied out of the orders table. IngredientQty[j] is the quantity of
/// IngredientIds[j].
/// </summary>
[System.Serializable]
public class Order
{
    public ObscuredInt Id;
    public ObscuredString Name;
    public ObscuredInt Type;
    public ObscuredInt Price;
    public ObscuredInt Exp;

    public ObscuredInt[] IngredientIds;
    public ObscuredInt[] IngredientQty;

    public ObscuredInt CustomerId;
    public ObscuredInt RecipeRewardId;

    public ObscuredInt DialogId;
    public ObscuredInt EndDialogId;
    public ObscuredInt FinalDialogId;
    public ObscuredInt FinalEndDialogId;

    public ObscuredInt MinLevel;
    public ObscuredInt EquipIdReq;

    public bool IsMainOrder;
}
