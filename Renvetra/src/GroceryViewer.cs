/*
 * Builds the paged grocery list. Start collects the static ingredients that have a shop unlock
 * level, sorts them by that level and creates card viewers page by page, giving one slot per
 * ingredient rounded up to a full page. Each card is aimed at the inventory target, and its
 * purchase is routed through BuyItem to the market shop controller, after which every card
 * rechecks level and affordability. The same rechecks run whenever the player's tailor raises
 * OnArmorChanged, and OnDestroy drops that subscription.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GroceryViewer : MonoBehaviour {

    public GroceryItemViewer[] Items;
    public GameObject ItemList;
    public GameObject ItemParent;
    public GameObject PageSelectionParent;
    public GameObject PageSelection;
    public GameObject InventoryTarget;
    public int MaxItemPerPage = 4;
    /// <summary>
    /// Bundle size for each card; the card price is the ingredient's BuyPrice times this, e.g. 3 ×
    /// 10 = 30.
    /// </summary>
    public ObscuredInt ItemQuantity = 10;

    public UnityAction OnPageAdded = delegate ()
    {
    };

    private List<int> _ingredientIds;

    private bool _isEventAssigned;

	private void Start () {
        _ingredientIds = new List<int>();
        foreach (int id in GameDataInitiator.Instance.IngredientsList.Ingredients.Keys)
        {
            Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);
            // An UnlockShopLevel of -1 keeps an ingredient out of the shop list.
            if (ingredient.Type == IngredientInfo.IngredientType.Static && ingredient.UnlockShopLevel != -1)
            {
                _ingredientIds.Add(id);
            }
        }
        PlayerTailor tailor = PlayerDataController.Instance.Tailor;
        tailor.OnArmorChanged += UpdateDataOnCostumeChanged;
        _isEventAssigned = true;

        SortIngredientByLevel();
        InitData();
	}

    private void OnDestroy()
    {
        // Guards against the player data singleton being destroyed first during teardown, and
        // against unsubscribing when Start never ran.
        if (PlayerDataController.Instance != null && _isEventAssigned)
        {
            PlayerTailor tailor = PlayerDataController.Instance.Tailor;
            tailor.OnArmorChanged -= UpdateDataOnCostumeChanged;
            _isEventAssigned = false;
        }
    }

    private void InitData()
    {
        Items = new GroceryItemViewer[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            GameObject go = Instantiate(Resources.Load("Market/Grocery Item", typeof(GameObject))) as GameObject;
            go.transform.SetParent(ItemList.transform, false);
            Items[i] = go.GetComponent<GroceryItemViewer>();
        }

        // Extra pages are cloned before the wiring loop below, so the cloned cards also get their
        // inventory target and buy handler.
        ExpandPage();

        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].InitMover(InventoryTarget);
            Items[i].OnClickBuy += BuyItem;
        }

        RefreshView();
    }

    public void ExpandPage()
    {
        if (_ingredientIds.Count > Items.Length)
        {
            // Counts the pages beyond the first: 10 ingredients at 4 per page give 2 extra pages
            // (12 slots), while 8 give 8/4 = 2, minus 1 for the exact fit, so 1 extra page (8
            // slots).
            int totalPage = _ingredientIds.Count / MaxItemPerPage;
            if (_ingredientIds.Count % MaxItemPerPage == 0)
            {
                totalPage--;
            }
            for (int i = 0; i < totalPage; i++)
            {
                // Each clone of ItemList carries copies of the cards already under it, and those
                // copies are appended to Items; a matching page indicator is added for each page.
                GameObject page = Instantiate(ItemList);
                page.transform.SetParent(ItemParent.transform, false);
                GroceryItemViewer[] ingredients = page.GetComponentsInChildren<GroceryItemViewer>();
                AddItems(ingredients);

                GameObject selection = Instantiate(PageSelection);
                selection.transform.SetParent(PageSelectionParent.transform, false);
            }
            OnPageAdded();
        }
    }

    private void AddItems(GroceryItemViewer[] items)
    {
        // Grows Items by copying into a new array with the existing cards first, so slot order
        // matches page order.
        GroceryItemViewer[] result = new GroceryItemViewer[Items.Length + items.Length];
        Items.CopyTo(result, 0);
        items.CopyTo(result, Items.Length);
        Items = result;
    }

    public void BuyItem(ObscuredInt ingredientId, ObscuredInt price, ObscuredInt quantity)
    {
        MarketShopController.Instance.BuyIngredient(ingredientId, price, quantity);
        RefreshData();

        Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(ingredientId);
        MyAnalytics.Instance.SendBuyIngredient(ingredient.Name);
    }

    private void RefreshView()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (i < _ingredientIds.Count)
            {
                Items[i].SetData(_ingredientIds[i]);

                Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient(_ingredientIds[i]);
                Sprite icon = IngredientResourcesRepository.Instance.GetIngredientSprite(ingredient.SpriteId);
                Items[i].SetVisual(icon, ingredient.Name, ingredient.BuyPrice * ItemQuantity, ItemQuantity);
            }
            else
            {
                // Spare slots on the last page are marked with id -1 and hidden.
                Items[i].IngredientId = -1;
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshData()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (i < _ingredientIds.Count)
            {
                Items[i].CheckLevel();
                Items[i].CheckMoney();
            }
        }
    }

    public void UpdateDataOnCostumeChanged(int id)
    {
        RefreshData();
    }

    private void SortIngredientByLevel ()
    {
        _ingredientIds.Sort(delegate (int x, int y) {
            Ingredient ingredientA = GameDataInitiator.Instance.IngredientsList.GetIngredient(x);
            Ingredient ingredientB = GameDataInitiator.Instance.IngredientsList.GetIngredient(y);
            // Orders ingredients by ascending unlock level, so the earliest-unlocked items fill
            // the first pages.
            return (ingredientA.UnlockShopLevel < ingredientB.UnlockShopLevel) ? -1 : 1;
        });
    }
}
