/*
 * Fills prize tier widgets from the prize connection's list once it arrives. Init starts a
 * coroutine that waits until PrizeList is non-null, fills one widget per tier, hides the spare
 * ones and shows Error when the list is empty.
 */
using System.Collections;
using UnityEngine;

public class PrizeInfoViewer : MonoBehaviour {

    public PrizeInfoItem[] Items;
    public Sprite[] Icons;
    public GameObject Error;

    private bool _isInit = false;

    public void Init() {
        if (_isInit)
            return;

        StartCoroutine(WaitFetchingData());
    }

    private IEnumerator WaitFetchingData() {
        yield return new WaitUntil(() => {
            return (LBPrizeController.Instance.PrizeConn.PrizeList != null);
        });

        for (int i = 0; i < Items.Length; i++) {
            if (i < LBPrizeController.Instance.PrizeConn.PrizeList.PrizeList.Length) {
                Items[i].gameObject.SetActive(true);
                // The rank shows as a range, so MinRank 1 and MaxRank 3 gives "1 ~ 3".
                Items[i].Rank.text = LBPrizeController.Instance.PrizeConn.PrizeList.PrizeList[i].MinRank + " ~ " + LBPrizeController.Instance.PrizeConn.PrizeList.PrizeList[i].MaxRank;
                Items[i].Amount.text = "x " + LBPrizeController.Instance.PrizeConn.PrizeList.PrizeList[i].Amount;
                // Type "gem" uses Icons[0] and any other type uses Icons[1], so Icons needs at
                // least two sprites.
                if (LBPrizeController.Instance.PrizeConn.PrizeList.PrizeList[i].PrizeType == "gem") {
                    Items[i].Icon.sprite = Icons[0];
                }
                else {
                    Items[i].Icon.sprite = Icons[1];
                }
            }
            else {
                Items[i].gameObject.SetActive(false);
            }
        }

        // With no tiers, every item is hidden and only the error object shows.
        if (LBPrizeController.Instance.PrizeConn.PrizeList.PrizeList.Length == 0) {
            Error.SetActive(true);
        }
        else {
            Error.SetActive(false);
        }
    }
}
