using Analytics;
using UnityEngine;
using Xunit;

public class DefeatTest
{
    // Jobs 36 (to a loss) and 37: a defeat gives nothing and offers one revive, for 3 diamonds or an ad; a
    // revived win is held to one star, and a second defeat offers no revive.
    [Fact]
    public void ADefeatOffersOneReviveByDiamondsOrAdAndARevivedWinGetsOneStar()
    {
        using (var s = new DungeonSession())
        {
            s.EnterFloor(0);
            s.WaitToLose();
            Assert.True(s.UI.ReviveOption.activeSelf);
            Assert.False(BattleUIController.Instance.AttackButton.activeSelf);
            Assert.Equal(0, s.Player.Inventory.GetIngredientQty(0));
            Assert.Equal("10", s.UI.LosePanelController.PlayerDiamondText.text);

            s.Type("tap Revive By Diamonds");
            Assert.Equal(7, (int)s.Player.PlayerData.PremiumMoney);
            Assert.Equal(100, (int)s.Battle.Hero.Data.Health);
            s.AttackToWin();
            Assert.Equal(1, (int)s.Player.PlayerData.DungeonStars[0]);
            Assert.Contains("revive dungeon=0", AnalyticsService.Events);

            s.EnterFloor(0);
            s.WaitToLose();
            s.UI.LosePanelController.ReviveByAds();
            Engine.Run(6f);
            Assert.False(s.UI.LosePanel.activeSelf);
            Assert.Equal(100, (int)s.Battle.Hero.Data.Health);
            Assert.Equal(7, (int)s.Player.PlayerData.PremiumMoney);

            s.WaitToLose();
            Assert.False(s.UI.ReviveOption.activeSelf);
        }
    }
}
