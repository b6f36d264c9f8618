/*
 * Builds the paged map shop and keeps its cards in step with player data. Start collects every
 * hunter dungeon id. InitData fills the first page from a resource, ExpandPage clones that page
 * until there are enough cards, and every card's buy event is routed to BuyItem. Card contents are
 * written only after the hunter market reports loaded, because each card reads map levels from it.
 * After a purchase, RefreshData redraws the stats, price and lock of every card in use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapShopViewer : MonoBehaviour
{
    public MapShopItem[] Items;
    public WeaponRepo MapRepo;
    List<int> _mapIds;
    public int MaxItemPerPage = 4;
    public GameObject ItemList;
    public GameObject ItemParent;
    public GameObject PageSelectionParent;
    public GameObject PageSelection;
    public UnityEngine.Events.UnityAction OnPageAdded = () =>
    {

    };

    void Start()
    {
        _mapIds = new List<int>();
        foreach (int key in GameDataInitiator.Instance.HunterDungeonList.HunterDungeons.Keys)
        {
            _mapIds.Add(key);
        }
        InitData();
    }

    void InitData()
    {
        Items = new MapShopItem[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            var itemObj = Instantiate(Resources.Load("Market/Map Item", typeof(GameObject))) as GameObject;
            // These cards become children of ItemList, so each later clone of ItemList already
            // carries MaxItemPerPage cards.
            itemObj.transform.SetParent(ItemList.transform, false);
            Items[i] = itemObj.GetComponent<MapShopItem>();
        }

        ExpandPage();

        foreach (var item in Items)
        {
            // Subscribed after ExpandPage so that cards on added pages are wired too.
            item.OnClickBuy += BuyItem;
        }

        StartCoroutine(WaitHunterInit());
    }

    IEnumerator WaitHunterInit()
    {
        yield return new WaitUntil(() => HunterMarketController.Instance.IsLoaded);
        RefreshView();

    }

    public void ExpandPage()
    {
        if (_mapIds.Count > Items.Length)
        {
            // Counts the pages added beyond the first. For 10 ids at 4 per page it gives 2, so
            // three pages and 12 cards. For 8 ids it gives 2 and then drops to 1, because the ids
            // fill the pages exactly.
            int addPage = (_mapIds.Count / MaxItemPerPage);
            if (_mapIds.Count % MaxItemPerPage == 0)
                addPage--;

            for (int i = 0; i < addPage; i++)
            {
                GameObject itemObj = Instantiate(ItemList);
                itemObj.transform.SetParent(ItemParent.transform, false);
                MapShopItem[] newItems = itemObj.GetComponentsInChildren<MapShopItem>();
                AddItems(newItems);

                GameObject pageObj = Instantiate(PageSelection);
                pageObj.transform.SetParent(PageSelectionParent.transform, false);
            }
            OnPageAdded();
        }
    }

    void AddItems(MapShopItem[] items)
    {
        MapShopItem[] temp = new MapShopItem[Items.Length + items.Length];
        Items.CopyTo(temp, 0);
        items.CopyTo(temp, Items.Length);
        Items = temp;
    }

    public void BuyItem(int mapId, int price)
    {
        MarketShopController.Instance.BuyMap(mapId, price);
        RefreshData();
    }

    void RefreshView()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (i < _mapIds.Count)
            {
                // The card icon is looked up in the repo by map id.
                Items[i].SetData(_mapIds[i], MapRepo.GetWeapon(_mapIds[i]));
            }
            else
            {
                // Leftover cards on the last page get id -1 and are hidden.
                Items[i].MapId = -1;
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshData()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (i < _mapIds.Count)
            {
                Items[i].SetMapStat();
                Items[i].UpdatePrice();
                Items[i].CheckLevel();
            }
        }
    }
}
