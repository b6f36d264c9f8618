using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The tavern's online panels: the voucher panel of the settings (with its gift popup) and the
    /// Facebook login offer. The tavern scene places them.
    /// </summary>
    public static class OnlinePanels
    {
        /// <summary>
        /// Makes ui's voucher panel and voucher gift popup under parent, and the settings panel's
        /// button that opens it (ui.SettingPanel is made first).
        /// </summary>
        public static void BuildVoucher(PlayerUIController ui, GameObject parent)
        {
            Button("Voucher", ui.SettingPanel, ui, "DisplayVoucher", "Voucher");
            ui.VoucherPanel = Object("Voucher", parent, false);
            VoucherConn conn = ui.VoucherPanel.AddComponent<VoucherConn>();
            conn.VoucherServerUrl = Settings.OnServer(conn.VoucherServerUrl);
            VoucherController voucher = ui.VoucherPanel.AddComponent<VoucherController>();
            voucher.Connection = conn;
            voucher.VoucherInput = Add<InputField>("Code", ui.VoucherPanel);
            voucher.ErrorText = Add<LocalizeLabel>("Error", ui.VoucherPanel);
            voucher.ErrorCodeContainer = Object("Error Code", ui.VoucherPanel, false);
            voucher.ErrorCode = Text("Code", voucher.ErrorCodeContainer);
            voucher.ClaimButton = Button("Claim", ui.VoucherPanel, voucher, "ClaimVoucher");
            voucher.ClaimButtonText = Add<LocalizeLabel>("Label", voucher.ClaimButton.gameObject);
            voucher.ClaimButtonText.text = "Claim";
            Button("Close", ui.VoucherPanel, ui, "DisplayVoucher", "Close");

            ui.VoucherGiftPanel = Object("Voucher Gift", parent, false);
            VoucherGiftViewer gift = ui.VoucherGiftViewer = ui.VoucherGiftPanel.AddComponent<VoucherGiftViewer>();
            Text("Title", ui.VoucherGiftPanel, "You got");
            gift.ItemIcon = Add<Image>("Icon", ui.VoucherGiftPanel);
            gift.ItemName = Add<LocalizeLabel>("Name", ui.VoucherGiftPanel);
            gift.ItemQuantity = Text("Quantity", ui.VoucherGiftPanel);
            Button("OK", ui.VoucherGiftPanel, ui, "DisplayVoucherGift", "OK");
        }

        /// <summary>
        /// The Facebook login offer: its description and reward popups over a dark screen, and the
        /// login (or like, once logged in) button.
        /// </summary>
        public static FBLoginViewer BuildFacebookLogin(GameObject parent)
        {
            FBLoginViewer viewer = Add<FBLoginViewer>("Facebook Login", parent);
            viewer.blackScreen = Object("Black Screen", viewer.gameObject, false);
            viewer.LoginButton = Add<Button>("Login With Facebook", viewer.gameObject);
            viewer.LoginButton.onClick.AddPersistentListener(viewer, "DisplayFBLoginView", true);
            Text("Label", viewer.LoginButton.gameObject, "Login with Facebook");
            viewer.LikeButton = Add<Button>("Like", viewer.gameObject);
            Text("Label", viewer.LikeButton.gameObject, "Like us");

            viewer.DescPopUp = Object("Login Offer", viewer.gameObject, false);
            Text("Message", viewer.DescPopUp, "Log in with Facebook and get 100 diamonds!");
            Button("Continue", viewer.DescPopUp, viewer, "OnContinueLoginClicked", "Continue");
            Button("Cancel", viewer.DescPopUp, viewer, "OnCancelLoginClicked", "Cancel");

            viewer.RewardPopUp = Object("Login Reward", viewer.gameObject, false);
            Text("Message", viewer.RewardPopUp, "Thanks for logging in: 100 diamonds!");
            Button("OK", viewer.RewardPopUp, viewer, "OnAcceptLoginReward", "OK");
            return viewer;
        }
    }
}
