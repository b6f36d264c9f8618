/*
 * Copies the look of source OfferItem slots onto this viewer's own Prize slots: localization key,
 * quantity text and icon. SetPrize copies the source's active states for each slot and its
 * containers, while SetStarterPrize picks the containers from whether the quantity text is empty.
 * In both, Prize slots past the end of the source array are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfferGiftViewer : MonoBehaviour {
    public OfferItem[] Prize;

    public void SetPrize(OfferItem[] prize)
    {
        // Iterates this viewer's slots, not the source, so a longer source is cut to Prize.Length
        // and a shorter one leaves the remaining slots hidden.
        for (int i = 0; i < Prize.Length; i++)
        {
            if (i < prize.Length)
            {
                // Copies the source slot's own active flag, not whether its parents are active.
                if (prize[i].gameObject.activeSelf)
                {
                    Prize[i].gameObject.SetActive(true);
                }

                else
                {
                    Prize[i].gameObject.SetActive(false);
                }

                Prize[i].GiftName.SetKey(prize[i].GiftLocalKey);
                Prize[i].GiftyQty.text = prize[i].GiftyQty.text;
                Prize[i].GiftIcon.sprite = prize[i].GiftIcon.sprite;

                if (prize[i].GiftNameContainer.activeSelf)
                {
                    Prize[i].GiftNameContainer.SetActive(true);
                }

                else
                {
                    Prize[i].GiftNameContainer.SetActive(false);
                }

                if (prize[i].DetailContainer.activeSelf)
                {
                    Prize[i].DetailContainer.SetActive(true);
                }

                else
                {
                    Prize[i].DetailContainer.SetActive(false);
                }
            }

            else
            {
                Prize[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// If Offer Shop show use because user can't buy it yet, use this one
    /// </summary>
    /// <param name="prize"></param>
    public void SetStarterPrize(OfferItem[] prize)
    {
        for (int i = 0; i < Prize.Length; i++)
        {
            if (i < prize.Length)
            {
                if (prize[i].gameObject.activeSelf)
                {
                    Prize[i].gameObject.SetActive(true);
                }

                else
                {
                    Prize[i].gameObject.SetActive(false);
                }

                Prize[i].GiftName.SetKey(prize[i].GiftLocalKey);
                Prize[i].GiftyQty.text = prize[i].GiftyQty.text;
                Prize[i].GiftIcon.sprite = prize[i].GiftIcon.sprite;

                // Empty quantity text means a name-only gift, so the name container shows and the
                // detail container hides; any other text shows the detail instead.
                if (prize[i].GiftyQty.text == string.Empty)
                {
                    Prize[i].DetailContainer.SetActive(false);
                    Prize[i].GiftNameContainer.SetActive(true);
                }

                else
                {
                    Prize[i].DetailContainer.SetActive(true);
                    Prize[i].GiftNameContainer.SetActive(false);
                }
            }

            else
            {
                Prize[i].gameObject.SetActive(false);
            }
        }
    }
}
