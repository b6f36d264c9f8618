/*
 * Shows a small inventory pop-up with the last claimed item's icon and quantity. ShowPopUp opens
 * it and restarts a two-second timer that clears the text and hides it, so repeated calls keep it
 * open. UpdateInventoryQty fills in the item, pulses the pop-up to 1.2 times its starting scale
 * and back, and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class InventoryPopUpController : MonoBehaviour
{
    public GameObject InventoryPopUp;
    public Image ItemIcon;
    public Text QuantityText;

    public AudioClip InventoryClip;

    private Coroutine _removeInventory;
    private Vector3 _inventoryScale;

    private void Start()
    {
        // The starting scale is captured once so every pulse returns to it.
        _inventoryScale = InventoryPopUp.transform.localScale;
    }

    public void ShowPopUp()
    {
        if (!InventoryPopUp.activeSelf)
        {
            InventoryPopUp.SetActive(true);
        }
        if (_removeInventory != null)
        {
            StopCoroutine(_removeInventory);
        }
        _removeInventory = StartCoroutine(DeactivateInventory());
    }

    IEnumerator DeactivateInventory()
    {
        yield return new WaitForSeconds(2f);
        QuantityText.text = string.Empty;
        InventoryPopUp.SetActive(false);
    }

    public void UpdateInventoryQty(Sprite icon, int id, int qty)
    {
        Color temp = ItemIcon.color;
        temp.a = 1;
        ItemIcon.color = temp;
        ItemIcon.sprite = icon;
        QuantityText.text = qty + string.Empty;
        // Resetting to the stored scale before each pulse keeps overlapping pulses from
        // compounding the size.
        InventoryPopUp.transform.localScale = _inventoryScale;
        InventoryPopUp.transform.DOScale(InventoryPopUp.transform.localScale * 1.2f, 0.1f).SetEase(Ease.Linear).OnComplete(ScaleBackInventory);
        SoundManager.Instance.PlaySFX(InventoryClip);
    }

    private void ScaleBackInventory()
    {
        InventoryPopUp.transform.DOScale(_inventoryScale, 0.1f).SetEase(Ease.Linear);
    }
}
