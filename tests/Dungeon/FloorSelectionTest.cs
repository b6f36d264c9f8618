using Analytics;
using UnityEngine;
using Xunit;

public class FloorSelectionTest
{
    static void ToFloorSelection(DungeonSession s)
    {
        s.Type("call SceneController.MoveToTutorialFloorSelection");
        Engine.Run(0.5f);
    }

    // Job 33: a floor whose weapon is owned opens its confirm popup and is entered, the battle spending
    // the energy; a locked floor opens nothing. In the first-weapon tutorial Back does not leave.
    [Fact]
    public void AnOwnedWeaponsFloorIsEnteredForItsEnergyAndALockedOneIsRefused()
    {
        using (var s = new DungeonSession())
        {
            LocalStorageRepository.SetInt("mr_weapon_trigger", 1);
            ToFloorSelection(s);
            DungeonConfirmViewer confirm = DungeonConfirmViewer.Instance;
            Input.SimulateKeyDown(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.Equal("TutorialFloorSelection", s.Scene);

            s.Type("tap Floor 1");
            Assert.False(confirm.ConfirmPanel.activeSelf);
            s.Type("tap Floor 0");
            Assert.True(confirm.ConfirmPanel.activeSelf && !confirm.Skip.activeSelf);
            Assert.Equal("Slime Cave", confirm.DungeonName.text);

            int energy = s.Player.PlayerEnergy.Energy;
            s.Type("tap Enter");
            Assert.Equal("Dungeon", s.Scene);
            Assert.Equal(energy - 1, (int)s.Player.PlayerEnergy.Energy);
            Assert.Contains("enter_dungeon dungeon=0", AnalyticsService.Events);
            // The tutorial floor's battle (job 72) waits behind its tutorial.
            Assert.True(DungeonTutorial.Instance.IntroductionPanel.activeSelf);
        }
    }

    // Job 34: a locked floor whose weapon the player's level allows sends the player to the blacksmith.
    [Fact]
    public void ALockedFloorWithinReachLeadsToTheBlacksmith()
    {
        using (var s = new DungeonSession())
        {
            s.Player.PlayerData.AddExp(GameDataInitiator.Instance.LevelList.Levels[2]);
            ToFloorSelection(s);
            FloorItemViewer[] floors = Object.FindObjectOfType<FloorListController>().Floors;
            Assert.True(floors[1].UnlockButton.activeSelf && !floors[2].UnlockButton.activeSelf);
            s.Type("tap Floor 1/Locked/Blacksmith");
            Assert.Equal("Market", s.Scene);
            Assert.True(MarketUIController.Instance.Tabs[MarketUIController.BLACKSMITH].activeSelf);
        }
    }

    // Job 35: a floor cleared with three stars can be skipped for one energy and its meat at base quantity.
    [Fact]
    public void AThreeStarFloorIsSkippedForItsMeat()
    {
        using (var s = new DungeonSession())
        {
            ToFloorSelection(s);
            s.Type("tap Floor 0");
            Assert.False(DungeonConfirmViewer.Instance.Skip.activeSelf);
            s.Type("tap Close");

            s.Player.PlayerData.AddStar(0, 3);
            int energy = s.Player.PlayerEnergy.Energy;
            s.Type("tap Floor 0");
            s.Type("tap Skip");
            Engine.Run(2f);
            DungeonConfirmViewer confirm = DungeonConfirmViewer.Instance;
            Assert.True(confirm.PrizePanel.activeSelf && !confirm.ConfirmPanel.activeSelf);
            Assert.Equal(energy - 1, (int)s.Player.PlayerEnergy.Energy);
            Assert.Equal(3, s.Player.Inventory.GetIngredientQty(0));
            Assert.Equal("x3", confirm.ItemDropViewer.ReceivedIngredients[0].QuantityText.text);
            Assert.Contains("skip_dungeon dungeon=0", AnalyticsService.Events);
        }
    }
}
