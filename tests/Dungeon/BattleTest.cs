using System.Linq;
using Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class BattleTest
{
    // Job 36: a fight on floor 0 with a perfect block, a counter after a charge and plain attacks, to a
    // perfect win: energy spent, three stars, the meat drop, and on a later win the monster's recipe.
    [Fact]
    public void BlockChargeAndAttackWinAPerfectFightWithStarsDropsAndLaterTheRecipe()
    {
        using (var s = new DungeonSession())
        {
            int energy = s.Player.PlayerEnergy.Energy;
            s.EnterFloor(0);
            Assert.Equal("Dungeon", s.Scene);
            Assert.Equal(energy - 1, (int)s.Player.PlayerEnergy.Energy);
            Assert.True(s.UI.WinningPanel.activeSelf == false && BattleUIController.Instance.AttackButton.activeSelf);

            // The warning fills over the 0.7 s before the blow's tolerance plus its 0.075 s overlap: about half
            // full (a frame or two more) 0.4 s into the 1 s attack.
            s.UntilBlowIn(0.6f);
            Assert.InRange(s.Battle.ExclamationImage.fillAmount, 0.5f, 0.7f);

            // Defend held from just before the blow: a super block, no damage, and the monster is stunned;
            // letting go lowers the shield.
            Engine.Run(0.45f);
            s.Type("hold Defend 0.3");
            Assert.False(s.Battle.Hero.Data.IsDefend);
            Assert.Equal(100, (int)s.Battle.Hero.Data.Health);
            Assert.Equal("stun", s.Enemy.MonsterAnimator.Animation.AnimationName);

            // A stunned monster takes double damage.
            s.Type("tap Attack");
            Assert.True(s.Enemy.Data.Health <= 60 - 20);

            // Attack held from before the warning (a full charge), let go just before the next blow: a counter
            // that takes the blow.
            EventTrigger attack = BattleUIController.Instance.AttackButton.GetComponent<EventTrigger>();
            attack.OnPointerDown(null);
            int before = s.Enemy.Data.Health;
            s.UntilBlowIn(0.15f);
            attack.OnPointerUp(null);
            Assert.True(before - s.Enemy.Data.Health >= 20);
            Engine.Run(0.5f);
            Assert.Equal(100, (int)s.Battle.Hero.Data.Health);

            s.AttackToWin();
            Assert.True(s.UI.WinningPanel.activeSelf && s.UI.SkipEventPanel.activeSelf);
            Assert.Equal(3, (int)s.Player.PlayerData.DungeonStars[0]);
            Assert.True(s.Player.Inventory.MonsterUnlock[0] && s.Player.Inventory.MonsterPerfect[0]);
            // Slime jelly: 3 base, +2 for three stars.
            Assert.Equal(5, s.Player.Inventory.GetIngredientQty(0));
            Assert.Contains("battle dungeon=0 equip_level=1 result=1 revived=False", AnalyticsService.Events);

            // The monster is known now, so a win may teach its recipe (7); here the roll is made sure.
            GameDataInitiator.Instance.MonsterList.Monsters[0].RecipeChance = 1f;
            s.EnterFloor(0);
            s.AttackToWin();
            Assert.True(s.Player.Inventory.RecipeUnlock[7]);
            s.Type("tap Skip Event");
            Engine.Run(1f);
            Assert.True(s.UI.PrizePanel.activeSelf && s.UI.RecipeReceived.activeSelf);
            Assert.Equal("Slime Pudding", s.UI.RecipeName.text);

            // A special hit's number shows 10 points larger and fades out; the next one is as large again, and seen.
            PointController point = BattleUIController.Instance.EnemyPointPool.GetPooledObject().GetComponent<PointController>();
            int size = point.HitPoint.fontSize;
            point.MoveSpecialPoint(50);
            Engine.Run(1f);
            point.MoveSpecialPoint(50);
            Assert.Equal(size + 10, point.HitPoint.fontSize);
            Assert.Equal(1f, point.HitPoint.color.a);
        }
    }
}
