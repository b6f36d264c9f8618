using UnityEngine;

/// <summary>
/// The starter pack panel: card i sells pack i of the offer packs, once. Bought packs are kept as
/// bits under "mr_starter_pack"; Isvalid holds while any pack is left to buy.
/// </summary>
public class StarterPackViewer : MonoBehaviour
{
    public StarterItem[] Items;
    public MonsterBookRepo CostumeRepo;

    private bool _isEventAssigned;

    public bool HasInternetConnection
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public bool HasBoughtOne
    {
        get { return (int)LocalStorageRepository.GetInt("mr_starter_pack", 0) != 0; }
    }

    public bool Isvalid
    {
        get
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (!IsBought(i))
                    return true;
            }
            return false;
        }
    }

    private void Start()
    {
        DiamondShop.Instance.IAP.OnStarterBought += SetBought;
        _isEventAssigned = true;
    }

    private void OnDestroy()
    {
        if (_isEventAssigned && DiamondShop.Instance != null)
        {
            DiamondShop.Instance.IAP.OnStarterBought -= SetBought;
        }
    }

    /// <summary>
    /// Fills the cards with their packs and store prices; called once the store is ready.
    /// </summary>
    public void CheckIAP()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetItem(i, GameDataInitiator.Instance.OfferMaxList.OffersLevel[i]);
        }
        OnRefreshView();
    }

    public void OnRefreshView()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].gameObject.SetActive(!IsBought(i));
        }
    }

    private bool IsBought(int id)
    {
        return ((int)LocalStorageRepository.GetInt("mr_starter_pack", 0) & (1 << id)) != 0;
    }

    private void SetBought(int id)
    {
        LocalStorageRepository.SetInt("mr_starter_pack", (int)LocalStorageRepository.GetInt("mr_starter_pack", 0) | (1 << id));
        OnRefreshView();
    }
}
