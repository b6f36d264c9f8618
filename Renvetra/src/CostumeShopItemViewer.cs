/*
 * Shows one costume in the tailor shop and keeps its buttons in step with ownership: buy when not
 * owned, equip when owned, and a disabled equipped state for the worn costume. SetId binds the
 * slot to a tailor id, reads its price and wires the equip button once the costume viewer has
 * finished initializing. CheckAvailability recomputes the button state from player data, and the
 * shop viewer reruns it after purchases and equips.
 */
using UnityEngine.UI;
using UnityEngine;
using Renvetra.Localize;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class CostumeShopItemViewer : MonoBehaviour
{
	public LocalizeLabel Name;
	public LocalizeLabel Description;
	public Text Price;
	public Image CostumeIcon;

	public Button BuyButton;
    public Button ChangeCostumButton;
	public LocalizeLabel ChangeButtonLabel;

	public GameObject BuyButtonHolder;
	public GameObject PriceHolder;
    public GameObject ObtainedLabel;

    public CostumeShopViewer CostumeShopViewer;

    public UnityAction<int> OnBuyClicked = (id)=>{};

    private int _id;
    private int _childIndex;
    private ObscuredInt _price;

    public int Id
    {
        get { return _id; }
    }

    public int ChildIndex
    {
        get { return _childIndex; }
    }

    public void SetId( int id , int childIndex , Sprite icon )
    {
        _id = id;
        _childIndex = childIndex;
        CostumeIcon.sprite = icon;

        Name.SetKey("TAILOR_NAME_" + id );
        Description.SetKey("TAILOR_DESC_" + id );

        _price = GameDataInitiator.Instance.TailorList.Tailors[_id].Price;        
        Price.text = GameDataInitiator.Instance.TailorList.Tailors[_id].Price + "";

        // If the costume viewer has not loaded yet, the equip listener is deferred to its
        // OnFinishInit event, so it is attached only after the viewer reports initialized.
        if (CostumeShopViewer && CostumeShopViewer.CostumeViewer)
        {
            if (CostumeShopViewer.CostumeViewer.IsLoaded)
            {
                SubscribeButton();
            }
            else
            {
                CostumeShopViewer.CostumeViewer.OnFinishInit += () =>
                {
                    SubscribeButton();
                };  
            }
        }
        else
        {
            Debug.LogWarning("Either CostumeShopViewer or CostumeViewer is null!");
        }

        CheckAvailability();
    }

    public void CheckAvailability()
    {
        // Owned: the buy button and price hide. The change button is disabled with the equipped
        // label for the worn costume and is shown with the equip label otherwise.
        if( PlayerDataController.Instance.Tailor.ArmorList[_id] )
        {
            BuyButtonHolder.SetActive( false );
            PriceHolder.SetActive( false );
            ObtainedLabel.SetActive(true);

            if (ChangeCostumButton)
            {
                if (_id == PlayerDataController.Instance.Tailor.EquippedArmor)
                {
                    ChangeCostumButton.interactable = false;
                    ChangeButtonLabel.SetKey("EQUIPPED");
                }
                else
                {
                    ChangeCostumButton.gameObject.SetActive(true);
                    ChangeCostumButton.interactable = true;  
                    ChangeButtonLabel.SetKey("EQUIP");
                }
            }
        }
        else
        {
            BuyButtonHolder.SetActive( true );
            ObtainedLabel.SetActive(false);

            // Unowned: buying needs PremiumMoney of at least the price, and a visible change
            // button is hidden and disabled.
            if (PlayerDataController.Instance.PlayerData.PremiumMoney < _price)
                BuyButton.interactable = false;
            else 
                BuyButton.interactable = true;

            if(ChangeCostumButton.gameObject.activeSelf)
            {
                ChangeCostumButton.gameObject.SetActive(false);
                ChangeCostumButton.interactable = false;     
            }
        }
    }

	public void ClickBuy()
	{
        OnBuyClicked(_id);
	}

    private void SubscribeButton()
    {
        ChangeCostumButton.onClick.AddListener(ChangeCostume);
    }

    /// <summary>
    /// Equips through the costume tab entry at this tailor id, then refreshes both shop tabs so
    /// every slot's equipped state updates.
    /// </summary>
    private void ChangeCostume()
    {
        CostumeShopViewer.CostumeViewer.CostumeTabViewer.Items[_id].OnEquipClicked(_id);
        CostumeShopViewer.RefreshData(true);
        CostumeShopViewer.RefreshData(false);
    }

    /// <summary>
    /// Linear search for this slot in the shop viewer's costume array; returns -1 when it is
    /// absent.
    /// </summary>
    private int GetIndexFromParent()
    {
        int index;
        index = -1;
        for (int i = 0; i < CostumeShopViewer.CostumeItems.Length; i++)
        {
            if (this == CostumeShopViewer.CostumeItems[i])
            {
                index = i;
                break;
            }
        }

        return index;
    }
}
