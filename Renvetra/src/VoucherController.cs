/*
 * Connects the voucher UI to VoucherConn. ClaimVoucher copies the input into Connection.Voucher,
 * shows a loading label, disables the button and starts a 10-second timer that re-enables it if no
 * result arrives. OnClaimComplete, subscribed in Start, cancels that timer and restores the UI. It
 * then either applies the reward to player data and shows the gift viewer, or shows a localized
 * error key with the numeric code. The reward value is a string whose format depends on the reward
 * type.
 */
using System.Collections.Generic;
using Renvetra.Localize;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VoucherController : MonoBehaviour
{
    /// <summary>
    /// Most errors share VOUCHER_WRONG. Every named member is listed, so only server codes outside
    /// the enum reach the fallback below.
    /// </summary>
    public Dictionary<VoucherConn.VoucherError, string> VoucherErrorMessages = new Dictionary<VoucherConn.VoucherError, string> {
        { VoucherConn.VoucherError.NoData, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.IssuficientData, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.UnappropriateData, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.InvalidChecksum, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.IpBanned, "VOUCHER_IP_BANNED" },

        { VoucherConn.VoucherError.InvalidVoucher, "VOUCHER_INVALID" },
        { VoucherConn.VoucherError.VoucherAlreadyRedeemed, "VOUCHER_ALREADY_REDEEM" },
        { VoucherConn.VoucherError.VoucherExpired, "VOUCHER_EXPIRED" },
        { VoucherConn.VoucherError.VoucherClaimFailed, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.DatabaseError, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.DatabaseInvalid, "VOUCHER_WRONG" },

        { VoucherConn.VoucherError.InvalidVersion, "VOUCHER_NEED_UPDATE" },
        { VoucherConn.VoucherError.InvalidReplyChecksum, "VOUCHER_WRONG" },

        { VoucherConn.VoucherError.InvalidReplyDataContent, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.InvalidReplyData, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.InvalidReply, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.ToManyRequest, "VOUCHER_WRONG" },
        { VoucherConn.VoucherError.Other, "VOUCHER_WRONG" },
    };
    public VoucherConn Connection;
    public InputField VoucherInput;
    public Button ClaimButton;
    public LocalizeLabel ErrorText;
    public GameObject ErrorCodeContainer;
    public Text ErrorCode;
    public LocalizeLabel ClaimButtonText;

    /// <summary>
    /// Label key restored by ReEnableButton.
    /// </summary>
    private string _defaultText;

    public void Start()
    {
        ErrorText.SetKey("VOUCHER_NO_ERROR");
        ErrorCodeContainer.SetActive(false);
        // Adds to VoucherConn's default logging handler. Results arriving before Start runs would
        // not reach this controller.
        Connection.OnRedeemComplete += OnClaimComplete;
        _defaultText = "VOUCHER_CLAIM";
    }

    public void ClaimVoucher()
    {
        // Empty input is ignored. Whitespace is not trimmed, so a lone space is still sent.
        if (VoucherInput.text.Length > 0)
        {
            ErrorText.SetKey("VOUCHER_NO_ERROR");
            ErrorCodeContainer.SetActive(false);
            ClaimButtonText.SetKey("VOUCHER_LOADING");
            ClaimButton.enabled = false;
            Connection.Voucher = VoucherInput.text;
            Connection.ClaimVoucher();
            // Cancelling first leaves at most one pending timer.
            CancelInvoke("ReEnableButton");
            Invoke("ReEnableButton", 10f);
        }
    }

    public void OnClaimComplete(bool success, VoucherConn.RewardType type, string rewardValue, VoucherConn.VoucherError error)
    {
        Debug.Log("Claim! Success? " + success);
        // ReEnableButton also clears the error display, so it must run before the error is set
        // below, or the message would vanish at once.
        CancelInvoke("ReEnableButton");
        ReEnableButton();

        if (success)
        {
            Debug.Log(rewardValue);
            switch (type)
            {
                case VoucherConn.RewardType.Coin:
                    // Coin, Gem and Elixir values are plain integer amounts; SetItem receives id 0
                    // and the amount.
                    int coins = int.Parse(rewardValue);
                    PlayerDataController.Instance.PlayerData.AddMoney(coins);

                    PlayerUIController.Instance.VoucherGiftViewer.SetItem(type, 0, coins);

                    PlayerUIController.Instance.DisplayVoucher();
                    PlayerUIController.Instance.DisplayVoucherGift();
                    break;
                case VoucherConn.RewardType.Gem:
                    int gem = int.Parse(rewardValue);
                    PlayerDataController.Instance.PlayerData.AddPremiumMoney(gem);

                    PlayerUIController.Instance.VoucherGiftViewer.SetItem(type, 0, gem);

                    PlayerUIController.Instance.DisplayVoucher();
                    PlayerUIController.Instance.DisplayVoucherGift();
                    break;
                case VoucherConn.RewardType.Elixir:
                    int elixir = int.Parse(rewardValue);
                    PlayerDataController.Instance.PlayerEnergy.AddElixir(elixir);

                    PlayerUIController.Instance.VoucherGiftViewer.SetItem(type, 0, elixir);

                    PlayerUIController.Instance.DisplayVoucher();
                    PlayerUIController.Instance.DisplayVoucherGift();
                    break;
                case VoucherConn.RewardType.Costume:
                    // A costume value is an armor ID; SetItem receives it as the id with amount 0.
                    int outfit = int.Parse(rewardValue);
                    PlayerDataController.Instance.Tailor.UnlockArmor(outfit);

                    PlayerUIController.Instance.VoucherGiftViewer.SetItem(type, outfit, 0);

                    PlayerUIController.Instance.DisplayVoucher();
                    PlayerUIController.Instance.DisplayVoucherGift();
                    break;
                case VoucherConn.RewardType.Ingredient:
                    // Ingredient values are "id|amount". For example, "12|5" adds 5 of ingredient
                    // 12. Without a '|', reading parts[1] throws.
                    string[] parts = rewardValue.Split('|');
                    int ingredientId = int.Parse(parts[0]);
                    int ingredientAmount = int.Parse(parts[1]);

                    PlayerDataController.Instance.Inventory.AddIngredient(ingredientId, ingredientAmount);

                    PlayerUIController.Instance.VoucherGiftViewer.SetItem(type, ingredientId, ingredientAmount);

                    PlayerUIController.Instance.DisplayVoucher();
                    PlayerUIController.Instance.DisplayVoucherGift();
                    break;
            }
            // The input is cleared only on success, so a failed code stays editable for a retry.
            VoucherInput.text = string.Empty;
        }
        else
        {
            if (VoucherErrorMessages.ContainsKey(error))
            {
                ErrorText.SetVoucherError(VoucherErrorMessages[error], (int)error);
                ErrorCodeContainer.SetActive(true);
                ErrorCode.text = (int)error + string.Empty;
            }
            else
            {
                // Server codes outside the enum, for example 25, use the generic VOUCHER_ERROR
                // key.
                ErrorText.SetVoucherError("VOUCHER_ERROR", (int)error);
                ErrorCodeContainer.SetActive(true);
                ErrorCode.text = (int)error + string.Empty;
            }
        }
    }

    /// <summary>
    /// Runs from the 10-second timer or from OnClaimComplete, and also clears any error shown.
    /// </summary>
    public void ReEnableButton()
    {
        ClaimButton.enabled = true;
        ClaimButtonText.SetKey(_defaultText);

        ErrorText.SetKey("VOUCHER_NO_ERROR");
        ErrorCodeContainer.SetActive(false);
    }
}
