/*
 * Holds the UI references for one offer-gift slot, plus its gift's localization key, which other
 * viewers read when copying the slot.
 */
using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;

public class OfferItem : MonoBehaviour {
    public Image GiftIcon;

    public LocalizeLabel GiftName;

    public Text GiftyQty;

    public GameObject GiftNameContainer;

    public GameObject DetailContainer;

    public string GiftLocalKey;

    /// <summary>
    /// ChangeGiftIcon
    /// </summary>
    /// <param name="sprite">Sprite.</param>
    public void ChangeGiftIcon(Sprite sprite){
        GiftIcon.sprite = sprite;
    }
}
