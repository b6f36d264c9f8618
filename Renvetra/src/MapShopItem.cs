/*
 * Shows one hunter map as a shop card and reports clicks on its buy button. SetData must run
 * first. It stores the map id and the price table, then calls SetMapStat, UpdatePrice and
 * CheckLevel, which redraw the stats, the price and buy state, and the level lock from current
 * player and hunter data. Those three can be rerun later to refresh the card. ClickBuy passes the
 * map id, and the price last computed by UpdatePrice, to every subscriber of OnClickBuy.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class MapShopItem : MonoBehaviour
{
    public int MapId = -1;
    public Image Icon;
    public LocalizeLabel Name;
    public Text Price;
    public LocalizeLabel BuyText;
    public Text LevelText;
    public Text MeatQty;
    public Text Chance;
    public LocalizeLabel Description;
    public LocalizeLabel UnlockText;
    public Button BuyButton;
    public GameObject Level;
    public GameObject MaxLevel;
    public GameObject BuyButtonObj;
    public GameObject PriceHolder;
    public GameObject LockPanel;

    /// <summary>
    /// Price of each purchase step, indexed by the current map level. Its length is the number of
    /// steps before the map counts as maxed.
    /// </summary>
    ObscuredInt[] _priceList;
    private ObscuredInt _price;
    /// <summary>
    /// Starts as an empty handler so ClickBuy can invoke it before anything has subscribed.
    /// </summary>
    public UnityEngine.Events.UnityAction<int, int> OnClickBuy = (int mapId, int price) =>
    {

    };

    public void SetData(int id, Sprite icon)
    {
        MapId = id;

        HunterDungeon hunterDungeon = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[id];

        Name.SetKey("HUNTER_NAME_" + hunterDungeon.Id);
        // Must be set before the three calls below, because SetMapStat and UpdatePrice index into
        // it.
        _priceList = hunterDungeon.BuyPrice;
        Icon.sprite = icon;

        // The description names the monster of the map's first dungeon floor.
        int dungeonId = hunterDungeon.DungeonId[0];
        DungeonFloor dFloor = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
        Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[dFloor.MonsterId];
        Description.SetAdditionalKey("USED_FOR", "MON_NAME_" + monster.Id);

        SetMapStat();
        UpdatePrice();
        CheckLevel();
    }

    public void CheckLevel()
    {
        HunterDungeon hunterDungeon = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[MapId];

        if (PlayerDataController.Instance.PlayerData.Level < hunterDungeon.UnlockLevel)
        {
            UnlockText.SetSuffix(hunterDungeon.UnlockLevel + string.Empty, "UNLOCK_ITEM");
            LockPanel.SetActive(true);
        }
        else
        {
            LockPanel.SetActive(false);
        }
    }

    public void SetMapStat()
    {
        HunterDungeon hunterDungeon = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[MapId];
        int lvl = HunterMarketController.Instance.MyHunter.GetMapLevel(MapId);

        // The shown level is one below the stored map level, and the level badge is hidden when
        // that shown level is 0 or less.
        if(lvl - 1 <= 0)
        {
            Level.SetActive(false);
        }
        else
        {
            Level.SetActive(true);
        }
        LevelText.text = (lvl - 1) + string.Empty;
        lvl--;

        // Example: stored level 3 gives lvl 2, a chance bonus of 0.06 and a quantity of +4. With
        // five prices this takes the last branch, which shows "+4  ->  +6" and the chance rising
        // by 3 points.
        float chanceRate = lvl * 3f / 100f;
        int baseGemstoneQty = 2;
        int qtyRate = lvl * baseGemstoneQty;

        // At or past the last price step only the current values are shown, with no next-level
        // preview.
        if (lvl >= _priceList.Length - 1)
        {
            MeatQty.text = "+" + qtyRate;
            int gemstoneChance = Mathf.RoundToInt((hunterDungeon.Probability + chanceRate) * 100);
            Chance.text = gemstoneChance + "%";
        }
        else if (lvl < 0)
        {
            // Stored levels 0 or -1 land here and show dashes.
            MeatQty.text = "-";
            Chance.text = "-";
        }
        else
        {
            MeatQty.text = "+" + qtyRate + "  ->  " + "+" + (qtyRate + baseGemstoneQty);
            int gemstoneChance = Mathf.RoundToInt((hunterDungeon.Probability + chanceRate) * 100);
            Chance.text = gemstoneChance + "%  ->  " + (gemstoneChance + 3) + "%";
        }
    }

    public void UpdatePrice()
    {
        int lvl = HunterMarketController.Instance.MyHunter.GetMapLevel(MapId);

        // Example with three prices: levels -1 and 0 cost entry 0 and level 2 costs entry 2. Level
        // 3 hides the price and button and shows the max badge.
        if (lvl >= _priceList.Length)
        {
            Level.SetActive(false);
            MaxLevel.SetActive(true);
            PriceHolder.SetActive(false);
            BuyButtonObj.SetActive(false);
        }
        else
        {
            BuyButtonObj.SetActive(true);
            // A level of -1 is priced as level 0, which is the first entry.
            if (lvl == -1)
                lvl = 0;
            _price = _priceList[lvl];
            Price.text = _price + string.Empty;

            // Only levels above 0 switch the label to the upgrade text.
            if (lvl > 0)
            {
                BuyText.SetKey("UPGRADE");
            }

            if (_price > PlayerDataController.Instance.PlayerData.Money)
            {
                BuyButton.interactable = false;
            }
            else
            {
                BuyButton.interactable = true;
            }
        }
    }

    public void ClickBuy()
    {
        OnClickBuy.Invoke(MapId, _price);
    }
}
