/*
 * Builds the blacksmith grid: one item per equipment entry, spread over pages of MaxItemPerPage
 * slots. Each purchase goes to the market controller, and then every slot is refreshed. Start
 * gathers the equip ids, creates the first page from a prefab, clones that page for any extra
 * pages, wires the buy clicks, then binds each slot to an id by position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class BlacksmithViewer : MonoBehaviour
{
    public BlacksmithItem[] Items;
    public WeaponRepo WeaponRepo;
    public GameObject ItemList;
    public GameObject ItemParent;
    public GameObject PageSelectionParent;
    public GameObject PageSelection;
    public int MaxItemPerPage = 4;

    private List<int> _equipIds;

    public UnityAction OnPageAdded = () => { };

    void Start()
    {
        _equipIds = new List<int>();
        foreach (int key in GameDataInitiator.Instance.EquipList.Equips.Keys)
        {
            _equipIds.Add(key);
        }

        InitData();
    }

    private void InitData()
    {
        // The first page is built from the prefab under ItemList, and ExpandPage later clones
        // ItemList itself, so these items are what every extra page copies.
        Items = new BlacksmithItem[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            var obj = Instantiate(Resources.Load("Market/BS Item", typeof(GameObject))) as GameObject;
            obj.transform.SetParent(ItemList.transform, false);
            Items[i] = obj.GetComponent<BlacksmithItem>();
        }

        ExpandPage();

        for (int i = 0; i < Items.Length; i++)
        {
            var item = Items[i];
            item.OnClickBuy += BuyItem;
        }

        RefreshView();
    }

    public void ExpandPage()
    {
        if(_equipIds.Count > Items.Length)
        {
            int n;
            // n counts extra pages beyond the first: 10 ids at 4 per page give 2 extra (12 slots),
            // while 8 ids give 8/4 - 1 = 1 extra (8 slots).
            n = _equipIds.Count / MaxItemPerPage;
            if (_equipIds.Count % MaxItemPerPage == 0) n--;
            for (int i = 0; i < n; i++)
            {
                GameObject obj = Instantiate(ItemList);
                obj.transform.SetParent(ItemParent.transform, false);
                BlacksmithItem[] items = obj.GetComponentsInChildren<BlacksmithItem>();
                AddItems(items);

                var newSelection = Instantiate(PageSelection);
                newSelection.transform.SetParent(PageSelectionParent.transform, false);
            }
            OnPageAdded();
        }
    }

    private void AddItems(BlacksmithItem[] items)
    {
        BlacksmithItem[] newItems = new BlacksmithItem[Items.Length + items.Length];
        Items.CopyTo(newItems, 0);
        items.CopyTo(newItems, Items.Length);
        Items = newItems;
    }

    public void BuyItem( int equipId , int price )
    {
        MarketShopController.Instance.BuyEquip(equipId, price);
        RefreshData();
    }

    /// <summary>
    /// Slot i shows equip _equipIds[i]; SetData must come before SetVisual because SetVisual reads
    /// EquipId. Spare slots past the list get EquipId -1 and are hidden.
    /// </summary>
    private void RefreshView()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if(i < _equipIds.Count)
            {
                Items[i].SetData( _equipIds[i] );
                Equip e;
                e = GameDataInitiator.Instance.EquipList.Equips[_equipIds[i]];
                Sprite s;
                s = WeaponRepo.GetWeapon((int) e.Id);
                Items[i].SetVisual(s, e.Name, e.BuyPrice);
            }
            else
            {
                Items[i].EquipId = -1;
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// UpdatePrice runs before CheckMoney so that the money check uses the price for the new level.
    /// </summary>
    public void RefreshData()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (i < _equipIds.Count)
            {
                Items[i].SetEquipStat();
                Items[i].UpdatePrice();
                Items[i].CheckLevel();
                Items[i].CheckMoney();
            }
        }
    }
}
