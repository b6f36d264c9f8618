/*
 * Runs the tailor shop's two tabs, costumes and fairy skins, each a paged grid. Start collects
 * every tailor id not in LimitedCostumeId and every fairy skin id. For each tab it then creates a
 * first page from a prefab, clones it for extra pages, wires buy clicks and binds slots to ids.
 * Costumes are laid out in reverse list order while fairy skins keep list order, so the confirm
 * helpers translate between ids, list positions and slots. Purchases go through the market
 * controller, and then both tabs recheck availability.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class CostumeShopViewer : MonoBehaviour
{
    public CostumeViewer CostumeViewer;
    public GameObject CostumeWindow;
    public GameObject FairySkinWindow;
    public Button CostumeTabButton;
    public Button FairyTabButton;

    [Header("Costume")]
    public CostumeShopItemViewer[] CostumeItems;
    public GameObject CostumeItemList;
    public GameObject CostumeItemParent;
    public MonsterBookRepo CostumeRepo;
    /// <summary>
    /// Tailor ids listed here are left out of the costume grid.
    /// </summary>
    public int[] LimitedCostumeId;

    [Header("Fairy Skin")]
    public FairyShopItemViewer[] FairySkinItems;
    public GameObject FairySkinItemList;
    public GameObject FairySkinItemParent;
    public MonsterBookRepo FairySkinRepo;
    /// <summary>
    /// Used only to map a fairy skin id to its slot in ShowFairySkinConfirm; fairy ids are not
    /// filtered by it.
    /// </summary>
    public int[] LimitedfairySkinId;

    [Header("Selection Page")]
    public GameObject PageSelectionParent;
    public GameObject PageSelection;
    public int MaxItemPerPage = 4;

    private List<int> _tailorIds;
    private List<int> _fairyIds;

    public UnityAction OnCostumePageAdded = () => { };
    public UnityAction OnFairyPageAdded = () => { };

    void Start()
    {
        _tailorIds = new List<int>();
        _fairyIds = new List<int>();

        foreach (int key in GameDataInitiator.Instance.TailorList.Tailors.Keys)
        {
            if( !IsLimited( key ) )
            {
                _tailorIds.Add(key);
            }
        }

        foreach (int key in GameDataInitiator.Instance.FairySkinList.Fairies.Keys)
        {
            _fairyIds.Add(key);
        }

        InitCostumeData();
        InitFairyData();
    }

    private void InitCostumeData()
    {
        CostumeItems = new CostumeShopItemViewer[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            var obj = Instantiate(Resources.Load("Market/Costume Item", typeof(GameObject))) as GameObject;
            obj.transform.SetParent(CostumeItemList.transform, false);
            CostumeItems[i] = obj.GetComponent<CostumeShopItemViewer>();
            // The back-reference is set before ExpandPage, so the cloned pages copy it; SetId
            // needs it to reach the costume viewer.
            CostumeItems[i].CostumeShopViewer = this;
        }

        ExpandPage();

        for (int i = 0; i < CostumeItems.Length; i++)
        {
            var item = CostumeItems[i];
            item.OnBuyClicked += ShowCostumeConfirm;
        }
            
        RefreshView();

        // Starts the costume viewer if needed after the slots are bound, so slots that deferred
        // their equip listener receive it through OnFinishInit.
        if (!CostumeViewer.IsLoaded)
        {
            CostumeViewer.InitData();
        }
    }

    private void InitFairyData()
    {
        FairySkinItems = new FairyShopItemViewer[MaxItemPerPage];
        for (int i = 0; i < MaxItemPerPage; i++)
        {
            var obj = Instantiate(Resources.Load("Market/Fairy Item", typeof(GameObject))) as GameObject;
            obj.transform.SetParent(FairySkinItemList.transform, false);
            FairySkinItems[i] = obj.GetComponent<FairyShopItemViewer>();
            FairySkinItems[i].CostumeShopViewer = this;
        }

        ExpandPage( false );

        for (int i = 0; i < FairySkinItems.Length; i++)
        {
            var item = FairySkinItems[i];
            item.OnBuyClicked += ShowFairySkinConfirm;
        }

        RefreshView( false );

        if (!CostumeViewer.IsLoaded)
        {
            CostumeViewer.InitData();
        }
    }

    public void ExpandPage( bool isCostume = true )
    {
        if (isCostume)
        {
            if(_tailorIds.Count > CostumeItems.Length)
            {
                int n;
                // n counts extra pages: with 4 per page, 9 ids need 2 clones and 8 ids need 1.
                n = _tailorIds.Count / MaxItemPerPage;
                if (_tailorIds.Count % MaxItemPerPage == 0) n--;
                for (int i = 0; i < n; i++)
                {
                    GameObject obj = Instantiate(CostumeItemList);
                    obj.transform.SetParent(CostumeItemParent.transform, false);
                    CostumeShopItemViewer[] items = obj.GetComponentsInChildren<CostumeShopItemViewer>();
                    AddCostumeItems(items);

                    var newSelection = Instantiate(PageSelection);
                    newSelection.transform.SetParent(PageSelectionParent.transform, false);
                }
                OnCostumePageAdded();
            }
        }
        else
        {
            if (_fairyIds.Count > FairySkinItems.Length)
            {
                int n;
                n = _fairyIds.Count / MaxItemPerPage;
                if (_fairyIds.Count % MaxItemPerPage == 0) n--;
                for (int i = 0; i < n; i++)
                {
                    GameObject obj = Instantiate(FairySkinItemList);
                    obj.transform.SetParent(FairySkinItemParent.transform, false);
                    FairyShopItemViewer[] items = obj.GetComponentsInChildren<FairyShopItemViewer>();
                    AddFairyItem(items);

                    var newSelection = Instantiate(PageSelection);
                    newSelection.transform.SetParent(PageSelectionParent.transform, false);
                }
                OnFairyPageAdded();
            }
        }
    }

    private void AddCostumeItems(CostumeShopItemViewer[] items)
    {
        CostumeShopItemViewer[] newItems = new CostumeShopItemViewer[CostumeItems.Length + items.Length];
        CostumeItems.CopyTo(newItems, 0);
        items.CopyTo(newItems, CostumeItems.Length);
        CostumeItems = newItems;
    }

    private void AddFairyItem(FairyShopItemViewer[] items)
    {
        FairyShopItemViewer[] newItems = new FairyShopItemViewer[FairySkinItems.Length + items.Length];
        FairySkinItems.CopyTo(newItems, 0);
        items.CopyTo(newItems, FairySkinItems.Length);
        FairySkinItems = newItems;
    }

    /// <summary>
    /// index is a position in _tailorIds, the same value ShowCostumeConfirm hands to the confirm
    /// dialog.
    /// </summary>
    public void BuyCostume(int index)
    {
        MarketShopController.Instance.BuyCostume(_tailorIds[index]);
        // Both tabs refresh because either purchase changes premium money, which gates every buy
        // button.
        RefreshData(true);
        RefreshData(false);
    }

    /// <summary>
    /// Takes the skin id itself, since ShowFairySkinConfirm passes the unadjusted id.
    /// </summary>
    public void BuyFairySkin( int skinId )
    {
        MarketShopController.Instance.BuyFairySkin(skinId);
        RefreshData(true);
        RefreshData(false);
    }

    private void RefreshView( bool isCostume = true )
    {
        if (isCostume)
        {
            // Costumes fill slots back to front: with ids [0, 1, 2], slot 0 shows 2, slot 1 shows
            // 1 and slot 2 shows 0. The child index gets the forward id, and the avatar is looked
            // up at id + 1.
            int j;
            j = _tailorIds.Count - 1;
            for (int i = 0; i < CostumeItems.Length; i++)
            {
                if(i < _tailorIds.Count)
                {
                    CostumeItems[i].SetId(_tailorIds[j], _tailorIds[i] , CostumeRepo.GetAvatar(_tailorIds[j] + 1));
                }
                else
                {
                    CostumeItems[i].gameObject.SetActive(false);
                }

                j--;
            }
        }
        else
        {
            for (int i = 0; i < FairySkinItems.Length; i++)
            {
                if (i < _fairyIds.Count)
                {
                    // Fairy skins keep list order, and the avatar is looked up at the id itself.
                    FairySkinItems[i].SetId(_fairyIds[i], FairySkinRepo.GetAvatar(_fairyIds[i]));
                }
                else
                {
                    FairySkinItems[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only slots bound to an id are rechecked; hidden spare slots are skipped.
    /// </summary>
    public void RefreshData( bool isCostume = true)
    {
        if (isCostume)
        {
            for (int i = 0; i < CostumeItems.Length; i++)
            {
                if (i < _tailorIds.Count)
                {
                    CostumeItems[i].CheckAvailability();
                }
            }
        }
        else
        {
            for (int i = 0; i < FairySkinItems.Length; i++)
            {
                if (i < _fairyIds.Count)
                {
                    FairySkinItems[i].CheckAvailability();
                }
            }
        }
    }

    /// <summary>
    /// Shows one window and disables its own tab button so that only the other tab can be clicked.
    /// </summary>
    public void SwitchTab( bool isCostume )
    {
        CostumeWindow.SetActive( isCostume );
        FairySkinWindow.SetActive( !isCostume );

        CostumeTabButton.interactable = !isCostume;
        FairyTabButton.interactable = isCostume;
    }

    public void ShowCostumeConfirm( int id )
    {
        // Reverses the back-to-front layout: with ids [0, 1, 2], id 2 sits at position 2 and in
        // slot 3 - 3 = 0. The position, not the id, goes to ConfirmViewer with type 2.
        int index;
        index = _tailorIds.IndexOf(id);
        CostumeShopItemViewer item;
        item = CostumeItems[_tailorIds.Count - (index + 1)];
        MarketUIController.Instance.ConfirmViewer.SetUp(
            item.CostumeIcon.sprite,
            "x 1",
            item.Price.text + "",
            2,
            index
        );
        MarketUIController.Instance.DisplayConfirm();
    }

    public void ShowFairySkinConfirm( int id )
    {

        int index;
        index = id;
        // Each limited id at or below the running value shifts the slot down by one, checked in
        // array order; with limits [2], id 5 uses slot 4. The original id is kept for the purchase
        // with type 3.
        if (LimitedfairySkinId.Length > 0)
        {
            foreach( int i in LimitedfairySkinId )
            {
                if (id >= i) id--;
            }
        }

        MarketUIController.Instance.ConfirmViewer.SetUp(
            FairySkinItems[id].FairySkinIcon.sprite,
            "x 1",
            FairySkinItems[id].Price.text + "",
            3,
            index
        );
        MarketUIController.Instance.DisplayConfirm();
    }

    /// <summary>
    /// Returns the list position of a tailor id, or -1 when it is absent or limited.
    /// </summary>
    public int GetTailorId( int value )
    {
        return _tailorIds.IndexOf( value );
    }

    private bool IsLimited( int tailorId )
    {
        bool isLimited;
        isLimited = false;
        // Stops at the first match.
        foreach( int i in LimitedCostumeId )
        {
            if (isLimited) break;
            if( tailorId == i )
            {
                isLimited = true;
            }
        }

        return isLimited;
    }
}
