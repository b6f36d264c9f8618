/*
 * Runs each market purchase in two steps. Pay checks the cost against the player's data and
 * deducts it, and only on success is the item granted and the new balance logged through Bought.
 * Costume and skin purchases stop first when the item is already owned, so a repeat tap costs
 * nothing. The grants go to the player data, inventory, tailor and skin holders behind
 * PlayerDataController; maps go to the market's hunter.
 */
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
        // Each new controller replaces the reference, with no check for an existing one.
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
        if (!Pay(price, false))
            return;

        PlayerDataController.Instance.Inventory.AddIngredient(ingredientId, quantity);
        Bought("ingredient " + ingredientId + " x" + quantity);
    }

    public void BuyEquip(int equipId, int price)
    {
        if (!Pay(price, false))
            return;

        PlayerDataController.Instance.PlayerData.AddEquipment(equipId);
        // The level is read after AddEquipment, so the log shows the level just reached.
        Bought("equip " + equipId + " (level " + PlayerDataController.Instance.PlayerData.GetEquipLevel(equipId) + ")");
    }

    public void BuyRecipe(int recipeId, ObscuredInt price)
    {
        if (!Pay(price, false))
            return;

        PlayerDataController.Instance.Inventory.AddRecipe(recipeId);
        Bought("recipe " + recipeId);
    }

    public void BuyMap(int mapId, int price)
    {
        if (!Pay(price, false))
            return;

        // The map level belongs to the hunter held by HunterMarketController, which must exist in
        // the scene.
        Hunter hunter = HunterMarketController.Instance.MyHunter;
        hunter.UpgradeMap(mapId);
        Bought("map " + mapId + " (level " + hunter.GetMapLevel(mapId) + ")");
    }

    public void BuyCostume(int tailorId)
    {
        if (PlayerDataController.Instance.Tailor.HasTailor(tailorId))
            return;

        // The price comes from the tailor list entry at tailorId, so the id doubles as that list's
        // index.
        if (!Pay(GameDataInitiator.Instance.TailorList.Tailors[tailorId].Price, true))
            return;

        PlayerDataController.Instance.Tailor.UnlockArmor(tailorId);
        Bought("costume " + tailorId);
    }

    public void BuyFairySkin(int skinId)
    {
        if (PlayerDataController.Instance.Skin.HasSkin(skinId))
            return;

        if (!Pay(GameDataInitiator.Instance.FairySkinList.Fairies[skinId].Price, true))
            return;

        PlayerDataController.Instance.Skin.UnlockSkins(skinId);
        Bought("fairy skin " + skinId);
    }

    /// <summary>
    /// Takes price in coins, or in diamonds when isDiamond; false, taking nothing, when the player
    /// holds less.
    /// </summary>
    private bool Pay(int price, bool isDiamond)
    {
        PlayerData data = PlayerDataController.Instance.PlayerData;
        int held = isDiamond ? (int)data.PremiumMoney : (int)data.Money;
        // Equal amounts pass: 200 coins held and a price of 200 leave 0. With 150 held, the
        // purchase is refused and the log reads "200 needed, 150 held".
        if (held < price)
        {
            Debug.Log("Not enough " + (isDiamond ? "diamonds" : "coins") + ": " + price + " needed, " + held + " held");
            return false;
        }

        // The deduction adds the negated price rather than setting the balance.
        if (isDiamond)
            data.AddPremiumMoney(-price);
        else
            data.AddMoney(-price);
        return true;
    }

    private void Bought(string item)
    {
        PlayerData data = PlayerDataController.Instance.PlayerData;
        Debug.Log("Bought " + item + "; coins " + data.Money + ", diamonds " + data.PremiumMoney);
    }
}
