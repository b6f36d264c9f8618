using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The market's purchases. Coin shops (grocery, blacksmith, recipes, maps) are paid with the price
/// their row shows; costumes and fairy skins with diamonds at their data price. A purchase the
/// player cannot afford is refused and changes nothing.
/// </summary>
public class MarketShopController : MonoBehaviour
{
    private static MarketShopController _instance;
    public static MarketShopController Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void BuyIngredient(ObscuredInt ingredientId, ObscuredInt price, ObscuredInt quantity)
    {
        if (!PayMoney(price))
            return;

        PlayerDataController.Instance.Inventory.AddIngredient(ingredientId, quantity);
    }

    public void BuyEquip(int equipId, int price)
    {
        if (!PayMoney(price))
            return;

        PlayerDataController.Instance.PlayerData.AddEquipment(equipId);
    }

    public void BuyRecipe(int recipeId, ObscuredInt price)
    {
        if (!PayMoney(price))
            return;

        PlayerDataController.Instance.Inventory.AddRecipe(recipeId);
    }

    public void BuyMap(int mapId, int price)
    {
        if (!PayMoney(price))
            return;

        HunterMarketController.Instance.MyHunter.UpgradeMap(mapId);
    }

    public void BuyCostume(int tailorId)
    {
        if (PlayerDataController.Instance.Tailor.HasTailor(tailorId))
            return;

        if (!PayDiamond(GameDataInitiator.Instance.TailorList.Tailors[tailorId].Price))
            return;

        PlayerDataController.Instance.Tailor.UnlockArmor(tailorId);
    }

    public void BuyFairySkin(int skinId)
    {
        if (PlayerDataController.Instance.Skin.HasSkin(skinId))
            return;

        if (!PayDiamond(GameDataInitiator.Instance.FairySkinList.Fairies[skinId].Price))
            return;

        PlayerDataController.Instance.Skin.UnlockSkins(skinId);
    }

    private bool PayMoney(int price)
    {
        PlayerData data = PlayerDataController.Instance.PlayerData;
        if (data.Money < price)
        {
            Debug.Log("Not enough money: " + price + " needed, " + data.Money + " held");
            return false;
        }

        data.AddMoney(-price);
        return true;
    }

    private bool PayDiamond(int price)
    {
        PlayerData data = PlayerDataController.Instance.PlayerData;
        if (data.PremiumMoney < price)
        {
            Debug.Log("Not enough diamonds: " + price + " needed, " + data.PremiumMoney + " held");
            return false;
        }

        data.AddPremiumMoney(-price);
        return true;
    }
}
