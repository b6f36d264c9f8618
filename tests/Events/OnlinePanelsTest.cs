/*
 * Checks two tavern panels that depend on the server and on sign-in: the Facebook login offer with
 * its one-time diamond reward, and voucher codes with their error codes. ToTavern moves the scene
 * and waits until the tavern and its player UI exist before any panel is looked up. The voucher
 * test also listens to Unity's log to check the decrypted server answers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OnlinePanelsTest
{
    static void ToTavern()
    {
        SceneController.Instance.MoveToTavern();
        Assert.True(EventSession.Run(() => SceneManager.GetActiveScene().name == "Tavern" && PlayerUIController.Instance != null));
        Engine.Run(0.5f);
    }

    // Job 17: a day after the first login the tavern offers a Facebook login, which signs in to Onyx and pays
    // its 100 diamonds once.
    [Fact]
    public void FacebookLoginRewardIsGivenOnce()
    {
        using (var s = new EventSession()) {
            // FirstLogin is set two days back, as a string, so the tavern's one-day rule already
            // allows the login offer.
            EventSession.Player.PlayerData.FirstLogin = System.DateTime.UtcNow.AddDays(-2).ToString();
            ToTavern();
            FBLoginViewer viewer = Object.FindObjectOfType<FBLoginViewer>();
            int gems = EventSession.Player.PlayerData.PremiumMoney;
            Assert.True(viewer.DescPopUp.activeSelf);
            EventSession.Tap(viewer.DescPopUp, "Continue");
            Assert.True(EventSession.Run(() => viewer.RewardPopUp.activeSelf));
            Assert.True(OnyxController.Instance.IsAuthenticated());
            Assert.Equal(gems + 100, (int)EventSession.Player.PlayerData.PremiumMoney);
            Assert.Equal(1, PlayerPrefs.GetInt("mr_fb_login"));
            Assert.True(viewer.LikeButton.gameObject.activeSelf);

            EventSession.Tap(viewer.RewardPopUp, "OK");
            // Logging out and showing the view again allows a second sign-in. The diamonds must
            // stay at gems + 100, so the reward is not paid twice.
            OnyxController.Instance.Onyx.User.Logout();
            viewer.DisplayFBLoginView(true);
            EventSession.Tap(viewer.DescPopUp, "Continue");
            Assert.True(EventSession.Run(() => viewer.RewardPopUp.activeSelf && OnyxController.Instance.IsAuthenticated()));
            Assert.Equal(gems + 100, (int)EventSession.Player.PlayerData.PremiumMoney);
        }
    }

    // Job 59: a known code is rewarded, an unknown one and a used one are refused with their codes.
    [Fact]
    public void VoucherRewardsAKnownCodeOnceAndRefusesAnUnknownOne()
    {
        using (var s = new EventSession()) {
            ToTavern();
            PlayerUIController ui = PlayerUIController.Instance;
            VoucherController voucher = ui.VoucherPanel.GetComponent<VoucherController>();
            int coins = EventSession.Player.PlayerData.Money;
            var logged = new System.Collections.Generic.List<string>();
            // Every log line is kept until the handler is removed, so the decrypted answers can be
            // checked afterwards.
            Application.LogCallback keep = (line, trace, type) => logged.Add(line);
            Application.logMessageReceived += keep;

            ui.DisplayVoucher();
            Engine.Run(0.2f);
            voucher.VoucherInput.text = "WELCOME1000";
            voucher.ClaimVoucher();
            Assert.True(EventSession.Run(() => ui.VoucherGiftPanel.activeSelf));
            Assert.Equal(coins + 1000, (int)EventSession.Player.PlayerData.Money);
            Assert.Equal("1000x", ui.VoucherGiftViewer.ItemQuantity.text);

            // Pairs of a code and its expected error code: an unknown code, then WELCOME1000,
            // which was already used above.
            string[] refused = { "NOSUCHCODE", "5", "WELCOME1000", "6" };
            // i steps by two, reading refused[i] as the code and refused[i + 1] as its error. With
            // four entries, i is 0 and then 2.
            for (int i = 0; i < refused.Length; i += 2) {
                // The panel is reopened only when it is not showing, since an earlier claim may
                // have closed it.
                if (!ui.VoucherPanel.activeSelf) ui.DisplayVoucher();
                Engine.Run(0.2f);
                voucher.VoucherInput.text = refused[i];
                voucher.ClaimVoucher();
                Assert.True(EventSession.Run(() => voucher.ErrorCodeContainer.activeSelf));
                Assert.Equal(refused[i + 1], voucher.ErrorCode.text);
            }
            Assert.Equal(coins + 1000, (int)EventSession.Player.PlayerData.Money);

            // Each decrypted answer is the JSON alone, with nothing after it.
            Application.logMessageReceived -= keep;
            // Three answers are expected, one for each of the three claims made.
            Assert.Equal(3, logged.FindAll(l => l.StartsWith("data: {")).Count);
            Assert.All(logged.FindAll(l => l.StartsWith("data: ")), l => Assert.EndsWith("}", l, System.StringComparison.Ordinal));
        }
    }
}
