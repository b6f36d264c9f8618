/*
 * Shows the diamond-priced elixir offers by binding each DiamondItem slot, by index, to the shop
 * controller's item list and hiding any surplus slots. A buy click on a slot passes its index to
 * the market confirm dialog. After a purchase, AnimateElixirIn flies a pooled icon from that slot
 * to the inventory target and updates the inventory pop-up. Once the icon lands, the mover is
 * unhooked and returned to the pool.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ElixirShopViewer : MonoBehaviour
{
    public ElixirShopController ElixirsShop;

    public DiamondItem[] Items;

    public ObjectPool ElixirPool;
    public InventoryPopUpController InventPopUp;
    public GameObject InventTarget;

    private void Start()
    {
        for (int i = 0; i < Items.Length; i++){
            if (i < ElixirsShop.Items.Length){
                Items[i].gameObject.SetActive(true);
                // The slot index doubles as its id, so ShowConfirm and AnimateElixirIn can look
                // the slot up directly in Items.
                Items[i].Id = i;
                Items[i].Price = ElixirsShop.Items[i].DiamondPrice;
                Items[i].Quantity = ElixirsShop.Items[i].Quantity;
                Items[i].OnBuyClicked += ShowConfirm;

                Items[i].CheckDiamond();
                Items[i].SetUpElixir();
            } else {
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshData(int id)
    {
        for (int i = 0; i < Items.Length; i++) {
            if (i < ElixirsShop.Items.Length) {
                Items[i].gameObject.SetActive(true);
                Items[i].CheckDiamond();
            } else {
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    public void AnimateElixirIn(int id)
    {
        IngredientUIMover mover = ElixirPool.GetPooledObject().GetComponent<IngredientUIMover>();
        mover.gameObject.SetActive(true);
        mover.gameObject.transform.position = Items[id].IconPosition.transform.position;
        // Records the mover's rest pose before it animates; the id -1 is what the claim callback
        // reports.
        mover.SetUpNormalData(-1);
        mover.OnItemClaimed += InventPopUp.UpdateInventoryQty;
        mover.OnFinishMoved += ReturnObject;
        mover.InventoryPosition = InventTarget;
        // The player's current elixir amount is the quantity shown in the pop-up when the icon
        // lands.
        mover.AnimateOut((int)PlayerDataController.Instance.PlayerEnergy.Elixir);
        InventPopUp.ShowPopUp();
    }
    private void ReturnObject(IngredientUIMover mover)
    {
        // Unsubscribing before the object goes back to the pool keeps a reused mover from firing
        // these handlers twice.
        mover.OnItemClaimed -= InventPopUp.UpdateInventoryQty;
        mover.OnFinishMoved -= ReturnObject;
        StartCoroutine(ReturnObject());
    }
    IEnumerator ReturnObject()
    {
        yield return new WaitForSeconds(0.1f);
        ElixirPool.ReturnPooledObject();
    }

    private void ShowConfirm(int id)
    {
        MarketUIController.Instance.ConfirmViewer.SetUp(Items[id].Icon.sprite, "x " + Items[id].Quantity, Items[id].Price + "", 0, id);
        MarketUIController.Instance.DisplayConfirm();
    }
}
