using UnityEngine;
using Xunit;

public class DungeonTutorialTest
{
    // Job 72: the first weapon's forced floor and guided battle: the fight waits behind the tutorial,
    // whose opening marks the first weapon given; once it closes, the monster strikes at most 3 times.
    [Fact]
    public void TheTutorialBattleWaitsForTheTutorialAndTheMonsterStrikesAtMostThreeTimes()
    {
        using (var s = new DungeonSession())
        {
            // As the tavern's first-weapon tutorial leaves it.
            LocalStorageRepository.SetInt("mr_weapon_trigger", 1);
            s.EnterFloor(0);
            DungeonTutorial tutorial = DungeonTutorial.Instance;
            Assert.True(tutorial.IntroductionPanel.activeSelf);
            Assert.Equal(0, (int)LocalStorageRepository.GetInt("mr_weapon_trigger"));
            Assert.Equal(1, (int)LocalStorageRepository.GetInt("mr_first_weapon"));

            Engine.Run(10f);
            Assert.Equal(100, (int)s.Battle.Hero.Data.Health);
            Assert.False(BattleUIController.Instance.AttackButton.activeSelf);

            s.Type("tap Close");
            Assert.True(BattleUIController.Instance.AttackButton.activeSelf);
            Engine.Run(60f);
            Assert.Equal(100 - 3 * 8, (int)s.Battle.Hero.Data.Health);
            s.AttackToWin();
            Assert.True(s.UI.SkipEventPanel.activeSelf);
        }
    }
}
