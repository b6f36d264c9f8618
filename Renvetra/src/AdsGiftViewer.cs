/*
 * Shows one ad-reward gift at a time in two parallel sets of panels, a preview set and a
 * confirmation set, each with a diamond, golden and coin panel. Each View method turns on one
 * panel of its set and turns off the other two. The Set methods write quantity labels as "x"
 * followed by the number, so 5 becomes "x5". Showing the coin gift also starts a coin animation
 * from that panel's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsGiftViewer : MonoBehaviour
{
    public GameObject DiamondGift;
    public GameObject GoldenGift;
    public GameObject CoinGift;
    public GameObject ConfirmDiamondGift;
    public GameObject ConfirmGoldenGift;
    public GameObject ConfirmCoinGift;
    public Text DiamondQuantity;
    public Text CoinQuantity;
    public Text ConfirmDiamondQty;
    public Text ConfirmCoinQty;

    public void SetConfirmDiamond(int qty)
    {
        // Quantities are not clamped: 0 shows "x0" and -3 shows "x-3".
        ConfirmDiamondQty.text = "x" + qty;
    }

    public void SetConfirmCoin(int qty)
    {
        ConfirmCoinQty.text = "x" + qty;
    }

    public void SetDiamondQty(int qty)
    {
        DiamondQuantity.text = "x" + qty;
    }

    public void SetCoinQty(int qty)
    {
        CoinQuantity.text = "x" + qty;
    }

    public void ViewDiamondGift() {
        DiamondGift.SetActive(true);
        GoldenGift.SetActive(false);
        CoinGift.SetActive(false);
    }

    public void ViewGoldenGift() {
        DiamondGift.SetActive(false);
        GoldenGift.SetActive(true);
        CoinGift.SetActive(false);
    }

    public void ViewCoinGift() {
        DiamondGift.SetActive(false);
        GoldenGift.SetActive(false);
        CoinGift.SetActive(true);

        // Runs after the panel is activated, so the animation starts from the coin panel's current
        // world position.
        CoinAnimator.Instance.AnimateCoinIn(CoinGift.transform.position);
    }

    public void ViewConfirmDiamondGift() {
        ConfirmDiamondGift.SetActive(true);
        ConfirmGoldenGift.SetActive(false);
        ConfirmCoinGift.SetActive(false);
    }

    public void ViewConfirmGoldenGift() {
        ConfirmDiamondGift.SetActive(false);
        ConfirmGoldenGift.SetActive(true);
        ConfirmCoinGift.SetActive(false);
    }

    public void ViewConfirmCoinGift() {
        ConfirmDiamondGift.SetActive(false);
        ConfirmGoldenGift.SetActive(false);
        ConfirmCoinGift.SetActive(true);
    }
}
