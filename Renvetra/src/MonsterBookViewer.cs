/*
 * Builds and fills a paged monster book grid. Start copies the monster ids from the game data. The
 * first RefreshView runs InitData, which loads the avatar and preview repositories as children and
 * creates one page of slots. It clones that page until every monster has a slot, fills each slot
 * and wires its click to the description panel. Later RefreshView calls only update the lock and
 * new markers. Slot i in BookItems pairs with the i-th id in _monsterIds.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using System.Collections.Generic;
using UnityEngine.Events;

public class MonsterBookViewer : MonoBehaviour
{
    public BookItemViewer[] BookItems;
    public MonsterBookRepo Avatars;
    public MonsterBookRepo FullSize;
    public GameObject ItemParent;
    public GameObject ItemList;
    public GameObject PageSelectionParent;
    public GameObject PageSelection;
    public int MaxItemPerPage = 20;
    /// <summary>
    /// Ids in key order, copied once in Start; InitData and UpdateView read it, so Start must run
    /// before the first RefreshView.
    /// </summary>
    private int[] _monsterIds;
    private bool _isLoaded;
    /// <summary>
    /// Invoked after ExpandPage adds pages; the empty lambda lets it run with no subscribers.
    /// </summary>
    public UnityAction OnPageAdded = () => { };

    // Use this for initialization
    void Start ()
    {
        _isLoaded = false;
        List<int> monsterIdList = new List<int> ();
        foreach (int monsterId in GameDataInitiator.Instance.MonsterList.Monsters.Keys)
        {
            monsterIdList.Add (monsterId);
        }
        _monsterIds = monsterIdList.ToArray ();
    }
    
    private void InitData ()
    {
        var obj = Instantiate(Resources.Load("Kitchen/Monster Avatar", typeof(GameObject))) as GameObject;
        obj.transform.SetParent (this.gameObject.transform, false);
        Avatars = obj.GetComponent<MonsterBookRepo> ();

        obj = Instantiate(Resources.Load("Kitchen/Monster Preview", typeof(GameObject))) as GameObject;
        obj.transform.SetParent (this.gameObject.transform, false);
        FullSize = obj.GetComponent<MonsterBookRepo> ();

        // First page: MaxItemPerPage new slots under ItemList, which ExpandPage then clones as the
        // template for the other pages.
        BookItems = new BookItemViewer[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            var itemObj = Instantiate(Resources.Load("Kitchen/Book Item", typeof(GameObject))) as GameObject;
            itemObj.transform.SetParent (ItemList.transform, false);
            BookItems[i] = itemObj.GetComponent<BookItemViewer>();
        }
        ExpandPage ();
        UpdateView ();

        // Handlers are attached after ExpandPage so that slots cloned onto later pages are
        // subscribed too.
        foreach (BookItemViewer item in BookItems)
        {
            item.OnClicked += DisplayMonsterDescription;
        }

        _isLoaded = true;
    }

    public void ExpandPage () {
        if (_monsterIds.Length > MaxItemPerPage) {
            // Extra pages beyond the first: 45 monsters at 20 per page gives 45/20 = 2 extra, so 3
            // pages; 40 gives 2, reduced to 1 so no empty last page is made.
            int len = _monsterIds.Length / MaxItemPerPage;
            if (_monsterIds.Length % MaxItemPerPage == 0) {
                len--;
            }
            for (int i = 0; i < len; i++) {
                // The clone copies ItemList with its slots already inside, so each new page adds
                // MaxItemPerPage viewers and a matching page-selection marker.
                GameObject newItemList = GameObject.Instantiate (ItemList);
                newItemList.transform.SetParent (ItemParent.transform, false);
                
                BookItemViewer[] itemViewers = newItemList.GetComponentsInChildren<BookItemViewer> ();
                AddItems (itemViewers);

                GameObject newPageSelection = GameObject.Instantiate (PageSelection);
                newPageSelection.transform.SetParent (PageSelectionParent.transform, false);
            }

            UpdateView ();

            OnPageAdded.Invoke ();
        }
    }

    public void UpdateView ()
    {
        for (int i = 0; i < BookItems.Length; i++)
        {
            // Slots past the last monster are hidden: with 45 monsters on 3 pages, slots 45 to 59.
            if (i < _monsterIds.Length)
            {
                var item = BookItems[i];
                var monster = GameDataInitiator.Instance.MonsterList.Monsters[_monsterIds[i]];
                item.ItemName.SetKey ("MON_NAME_" + monster.Id);
                item.ItemIcon.sprite = Avatars.GetAvatar ((int)monster.Id);
                item.Index = i;

                if (PlayerDataController.Instance.Inventory.MonsterUnlock[_monsterIds[i]])
                {
                    item.Lock.SetActive(false);
                    item.Id = _monsterIds[i];
                }
                else
                {
                    item.Lock.SetActive(true);
                }
            }
            else 
            {
                BookItems[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshView ()
    {
        if (!_isLoaded) {
            InitData ();
        }
        int i = 0;
        // Walks the same key enumeration Start copied, so index i lines up with the slot that
        // UpdateView filled for that id.
        foreach (int monsterIdx in GameDataInitiator.Instance.MonsterList.Monsters.Keys)
        {
            if (PlayerDataController.Instance.Inventory.MonsterUnlock[monsterIdx])
            {
                BookItems[i].Lock.SetActive(false);
                BookItems[i].Id = monsterIdx;

                // A value of 1 marks a monster not yet seen: its new icon is shown and ViewMonster
                // is called for that id in the same pass.
                if (PlayerDataController.Instance.BookNotif.Monster[monsterIdx] == 1) {
                    BookItems[i].NewIcon.SetActive(true);

                    PlayerDataController.Instance.BookNotif.ViewMonster(monsterIdx);
                }else {
                    BookItems[i].NewIcon.SetActive(false);
                }
            }
            else
            {
                BookItems[i].Lock.SetActive(true);
            }
            i++;
        }
    }

    /// <summary>
    /// Grows BookItems by concatenation, with existing slots first: 20 slots plus a 20-slot page
    /// gives 40, so index order follows page order.
    /// </summary>
    private void AddItems (BookItemViewer[] items) {
        BookItemViewer[] newItems =
            new BookItemViewer[this.BookItems.Length + items.Length];
        this.BookItems.CopyTo (newItems, 0);
        items.CopyTo (newItems, this.BookItems.Length);
        this.BookItems = newItems;
    }

    private void DisplayMonsterDescription (int monsterId)
    {
        // Unknown ids are ignored; the large image comes from FullSize rather than the avatar
        // repository.
        if (!GameDataInitiator.Instance.MonsterList.Monsters.ContainsKey (monsterId))
        {
            return;
        }
        var monster = GameDataInitiator.Instance.MonsterList.Monsters[monsterId];
        
        KitchenUIController.Instance.MonsterDescriptionViewer.SetDescription(FullSize.GetAvatar((int)monster.Id), "MON", monster.Id.ToString());
        KitchenUIController.Instance.DisplayMonsterDescription();
    }
}
