/*
 * Fills a fixed row of gift slots with ingredient ids and shows a short-lived inventory readout
 * when a gift is taken. Start wires each slot: a click runs RemoveGift, which plays the slot's out
 * animation and a sound. A claim forwards the slot index through OnGiftRemoved and refreshes the
 * readout with the icon and the player's stored quantity. The readout hides two seconds after the
 * last click, and each claim plays a short scale pulse on it.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GiftListController : MonoBehaviour
{
    public GiftViewer[] Gifts;
    public GameObject InventoryViewer;
    public Image ItemIcon;
    public Text QuantityText;
    public AudioClip GiftClaimClip;

    /// <summary>
    /// Starts as an empty lambda, so GiftRemoved can invoke it with no listener attached.
    /// </summary>
    public UnityAction<int> OnGiftRemoved = (int index) =>  {};
    private int _quantity;
    private Coroutine _removeInventoryCoroutine;
    private Vector3 _inventoryScale;
    // Start is called before the first frame update
    void Start()
    {
      for (int i = 0; i < Gifts.Length; i++)
      {
          Gifts[i].OnGiftClicked += RemoveGift;
          Gifts[i].OnGiftClaimed += GiftRemoved;
          Gifts[i].OnGiftClaimed += UpdateInventoryQty;
      }

      // Cached once as the base scale, so every pulse starts from it and returns to it.
      _inventoryScale = InventoryViewer.transform.localScale;
    }

    /// <summary>
    /// An id of -1, or a slot past the end of gifts, hides the slot and sets its Index to -1, which
    /// RemoveGift treats as empty. With 4 slots and gifts {7, -1}, only slot 0 is shown.
    /// </summary>
    public void RefreshGifts(int[] gifts)
    {
        for (int i = 0; i < Gifts.Length; i++)
        {
            if (i < gifts.Length)
            {
                if (gifts[i] != -1)
                {
                    if (!Gifts[i].gameObject.activeSelf)
                    {
                        Gifts[i].gameObject.SetActive(true);
                    }

                    Gifts[i].Index = i;
                    Gifts[i].Id = gifts[i];
                    Ingredient ing = GameDataInitiator.Instance.IngredientsList.GetIngredient(gifts[i]);
                    Gifts[i].GiftIcon.sprite = IngredientResourcesRepository.Instance
                                                .GetIngredientSprite(ing.SpriteId);
                }
                else
                {
                    Gifts[i].Index = -1;
                    Gifts[i].GiftIcon.sprite = null;
                    Gifts[i].gameObject.SetActive(false);
                }
            }
            else
            {
                Gifts[i].Index = -1;
                Gifts[i].GiftIcon.sprite = null;
                Gifts[i].gameObject.SetActive(false);
            }

            Gifts[i].SetUpNormalData();
        }
    }

    private void GiftRemoved(int index) {
        OnGiftRemoved(index);
    }

    // Add new gift
    public void AddGift(int index, int id) {
        // Indexes at or past the slot count are ignored. The slot is not activated here; it only
        // gets its data and the in animation.
        if (index < Gifts.Length) {
            Gifts[index].Index = index;
            Gifts[index].Id = id;
            Ingredient ing = GameDataInitiator.Instance.IngredientsList.GetIngredient(id);
            Gifts[index].GiftIcon.sprite = IngredientResourcesRepository.Instance
                                        .GetIngredientSprite(ing.SpriteId);
            Gifts[index].AnimateIn();
        }
    }

    public void RemoveGift(int index)
    {
      if (Gifts[index].Index == -1) {
          return;
      }

      ActivateInventory();
      Gifts[index].AnimateOut();
      SoundManager.Instance.PlaySFX(GiftClaimClip);
    }

    private void ActivateInventory() {
        if (!InventoryViewer.activeSelf) {
            InventoryViewer.SetActive(true);
        }

        // The coroutine restarts on every click, so the readout hides two seconds after the last
        // click, not the first.
        if (_removeInventoryCoroutine != null)
        {
            StopCoroutine(_removeInventoryCoroutine);
        }

        _removeInventoryCoroutine = StartCoroutine(DeactivateInventory());
    }

    private IEnumerator DeactivateInventory() {
        yield return new WaitForSeconds(2f);
        QuantityText.text = string.Empty;
        Color color = ItemIcon.color;
        color.a = 0;
        ItemIcon.color = color;
        InventoryViewer.SetActive(false);
    }

    private void UpdateInventoryQty(int index) {
        Color color = ItemIcon.color;
        color.a = 1;
        ItemIcon.color = color;
        ItemIcon.sprite = Gifts[index].GiftIcon.sprite;
        int qty = PlayerDataController.Instance.Inventory.GetIngredientQty(Gifts[index].Id);
        QuantityText.text = qty + string.Empty;
        // Resetting the scale first stops a pulse started mid-tween from compounding: with base 1,
        // the scale always goes from 1 to 1.2 and back, never from 1.2 to 1.44.
        InventoryViewer.transform.localScale = _inventoryScale;
        InventoryViewer.transform.DOScale(InventoryViewer.transform.localScale * 1.2f, 0.1f)
                                .SetEase(Ease.Linear)
                                .OnComplete(ScaleBackInventory);
    }

    private void ScaleBackInventory() {
        InventoryViewer.transform.DOScale(_inventoryScale, 0.1f)
                                .SetEase(Ease.Linear);
    }
}
