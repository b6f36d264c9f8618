/*
 * Shows one equipment slot in the blacksmith shop: its icon, name, price, current and next-level
 * stats, and whether it is locked or affordable. A viewer calls SetData first, which records
 * EquipId and fills the stats and lock state. It then calls SetVisual, which stores the per-level
 * price list and reads EquipId for the name key. Price, stats and lock all come from the equip's
 * level in player data, where 0 means not owned and level n is bought at price list entry n. A
 * click hands EquipId and the current price to OnClickBuy.
 */
using UnityEngine.UI;
using UnityEngine;
using Renvetra.Localize;
using UnityEngine.Events;

public class BlacksmithItem : MonoBehaviour
{
	public Image Icon;

	public LocalizeLabel Name;
	public LocalizeLabel BuyText;
	public LocalizeLabel UnlockText;

	public Text Price;

    public Text LevelText;
    public Text Attack;
	public Text Defense;
    public Text Meat;

    public Text AddAtk;
    public Text AddDef;
    public Text AddMeat;

	public Image MeatIcon;

	public int EquipId;

	/// <summary>
	/// Per-level prices: entry n is the cost when the player's level for this equip is n, so the
	/// array length marks the max level.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] _priceList;
	private int _price;

    public Button BuyButton;

    public GameObject Level;
    public GameObject MaxLevel;
    public GameObject BuyButtonObj;
	public GameObject LockPanel;
	public GameObject PriceHolder;

	/// <summary>
	/// Starts as an empty handler so ClickBuy can invoke it before anyone subscribes; listeners are
	/// added with +=.
	/// </summary>
	public UnityAction<int,int> OnClickBuy = (equipId,price)=>{};

	public void SetData( int id )
	{
		EquipId = id;

		// Looks up the dungeon linked to this equip; when one is found, the meat icon comes from
		// the ingredient of that floor's monster, otherwise the icon keeps its previous sprite.
		int dungeonId;
        dungeonId = GameDataInitiator.Instance.FloorsList.SearchDungeonByEquip( EquipId );
        if( GameDataInitiator.Instance.FloorsList.Floors.ContainsKey( dungeonId ) )
        {
            DungeonFloor df = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
            Monster m;
            m = GameDataInitiator.Instance.MonsterList.Monsters[df.MonsterId];
            Ingredient i;
            i = GameDataInitiator.Instance.IngredientsList.GetIngredient( m.IngredientId );
            MeatIcon.sprite = IngredientResourcesRepository.Instance.GetIngredientSprite( (int) i.SpriteId );
        }

		SetEquipStat();
		CheckLevel();
	}

	/// <summary>
	/// Must run after SetData: UpdatePrice and the name key both read EquipId, and CheckMoney reads
	/// the _price that UpdatePrice has just set.
	/// </summary>
	public void SetVisual( Sprite icon , string name , CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] price )
	{
		_priceList = price;
		UpdatePrice();

		Icon.sprite = icon;
		Name.SetKey( "WEAPON_NAME_" + EquipId);
        CheckMoney();
	}

	public void CheckLevel()
	{
        Equip e;
        e = GameDataInitiator.Instance.EquipList.Equips[EquipId];
        // Two locks apply in order: the player's level must reach the equip's UnlockLevel, and any
        // equip after id 0 also needs the previous id already owned (SearchEquip gives a negative
        // index when it is not).
        if( PlayerDataController.Instance.PlayerData.Level < e.UnlockLevel )
		{
            UnlockText.SetSuffix(e.UnlockLevel + "", "UNLOCK_ITEM");
			LockPanel.SetActive(true);
		}
        else if( EquipId > 0 )
        {
            int equipIndex;
            equipIndex = PlayerDataController.Instance.PlayerData.SearchEquip( EquipId - 1 );
            if (equipIndex < 0)
            {
                Equip equip;
                equip = GameDataInitiator.Instance.EquipList.Equips[EquipId - 1];
                if (equip != null)
                {
                    UnlockText.SetAdditionalKey("NEED_ITEM", "WEAPON_NAME_" + equip.Id);
                }
                else
                {
                    UnlockText.SetSuffix(e.UnlockLevel + "", "UNLOCK_ITEM");
                }
                LockPanel.SetActive(true);
            }
            else LockPanel.SetActive(false);
        }
        else LockPanel.SetActive(false);
	}

	public void CheckMoney()
	{
		// Equal money is enough to buy; only a price above Money disables the button.
		if(_price > PlayerDataController.Instance.PlayerData.Money)
            BuyButton.interactable = false;
        else 
            BuyButton.interactable = true;  
	}

	public void UpdatePrice()
	{
		int level;
		level = PlayerDataController.Instance.PlayerData.GetEquipLevel( EquipId );

		// Example: with five prices, levels 0 to 4 show prices[level], and level 5 shows the
		// max-level state with the price and button hidden.
		if(level >= _priceList.Length)
        {
			MaxLevel.SetActive(true);
			PriceHolder.SetActive(false);
            BuyButtonObj.SetActive( false );
        }
        else
		{
            BuyButtonObj.SetActive(true);
			_price = _priceList[level];
			Price.text = _price + "";

			// Level 0 keeps the label's existing key; any owned level switches it to the upgrade
			// wording.
			if(level > 0)
				BuyText.SetKey("UPGRADE");
		}
	}

	public void SetEquipStat()
	{
        Equip e;
        e = GameDataInitiator.Instance.EquipList.Equips[EquipId];

        int level;
        level = PlayerDataController.Instance.PlayerData.GetEquipLevel( EquipId );

        // The shown level is one below the stored level, so a freshly bought item (level 1) hides
        // the level badge and shows 0 bonus meat.
        if (level - 1 <= 0)
            Level.SetActive(false);
        else Level.SetActive(true);

        LevelText.text = "" + (level - 1);
        Meat.text = "+" + ((level - 1) * e.AdditionalMeat);

		// Example with AdditionalMeat 3 at level 2: Meat shows +3 and AddMeat previews -> +6. At
		// max level no preview appears, and unowned items show a dash.
		int addMeat;
        if(level >= e.BuyPrice.Length)
        {
            AddMeat.text = string.Empty;
        }
        else if (level == 0)
        {
            Meat.text = "-";
            AddMeat.text = string.Empty;
        }
        else
		{
			addMeat = level * e.AdditionalMeat;
            AddMeat.text = " -> +" + addMeat;
		}

        int atkMax;
        atkMax = 0;
        float defMax;
        defMax = 0.0f;

        // Bonus attack and defense sum a prefix of the increment arrays, chosen by N =
        // BuyPrice.Length - 1 and u = level - 1; the prefix ends at Length - ceil(N / u). Example
        // with N 4 and four increments: u 1 sums entry 0, u 2 or 3 sums entries 0 to 2, and u 4
        // sums all four. A negative end adds nothing.
        if (level - 1 > 0)
        {
            //Atk
            if((e.BuyPrice.Length - 1) / (level - 1) <= e.AtkIncrement.Length)
            {
                int i ;
                i = (int)(e.AtkIncrement.Length - Mathf.Ceil((float)(e.BuyPrice.Length - 1) / (float)(level - 1)));
                for (int j = 0; j < e.AtkIncrement.Length; j++)
                {
                    if (j <= i) atkMax += e.AtkIncrement[j];
                }
            }

            //Def
            if ((e.BuyPrice.Length - 1) / (level - 1) <= e.DefIncrement.Length)
            {
                int i;
                i = (int) (e.DefIncrement.Length - Mathf.Ceil( (float) (e.BuyPrice.Length - 1) / (float) (level - 1)));
                for (int j = 0; j < e.DefIncrement.Length; j++)
                {
                    if (j <= i) defMax += e.DefIncrement[j];
                }
            }
        }

        int atk;
        atk = ((int) e.DamagePoint) + atkMax;
        Attack.text = atk + "";

        float def;
        // Defense values are fractions shown as percentages, so 0.05 displays as 5.
        def = (e.Defense * 100) + (defMax * 100);
        Defense.text = def + "";

        //predict
        if (level > 0)
        {
            if ((e.BuyPrice.Length - 1) / level <= e.AtkIncrement.Length && (e.BuyPrice.Length - 1) % level == 0)
            {
                int atkIncIndex;
                atkIncIndex = (int) (e.AtkIncrement.Length - Mathf.Ceil( (float) (e.BuyPrice.Length - 1) / (float) level ));
                AddAtk.text = "(+" + e.AtkIncrement[atkIncIndex] + ")";
            }
            else AddAtk.text = string.Empty;

            if ((e.BuyPrice.Length - 1) / level <= e.DefIncrement.Length && (e.BuyPrice.Length - 1) % level == 0)
            {
                int defIncIndex;
                defIncIndex = (int) (e.DefIncrement.Length - Mathf.Ceil( (float) (e.BuyPrice.Length - 1) / (float) level ));
                AddDef.text = "(+" + (e.DefIncrement[defIncIndex] * 100) + "%)";
            }
            else AddDef.text = string.Empty;
        }
        else
        {
            AddAtk.text = string.Empty;
            AddDef.text = string.Empty;
        }
	}

	public void ClickBuy()
	{
		OnClickBuy.Invoke(EquipId, _price);
	}
}
