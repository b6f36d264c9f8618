using Billing;
using Xunit;

// Real-money purchases: the store stand-in answers unpaid unless the test pays.
public class PurchaseTest
{
    [Fact]
    public void DiamondPackGivesNothingUnpaidAndItsDiamondsWhenPaid()
    {
        using (var s = new BootSession().SkipComic())
        {
            s.Start();
            s.Type("call SceneController.MoveToMarket");
            PlayerData data = s.Player.PlayerData;
            int diamonds = data.PremiumMoney;
            s.Type("call DiamondShop.DisplayShop");
            Assert.Equal("$4.99", DiamondShop.Instance.PackPrices[1].text);

            s.Type("tap Shop/Pack 1/Buy");
            Assert.Equal(diamonds, (int)data.PremiumMoney);
            Assert.Equal(0, (int)data.PremiumByIAP);

            Store.PayNext();
            s.Type("tap Shop/Pack 1/Buy");
            Assert.Equal(diamonds + 550, (int)data.PremiumMoney);
            Assert.Equal(550, (int)data.PremiumByIAP);
        }
    }
}
