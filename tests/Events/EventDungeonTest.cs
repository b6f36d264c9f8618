using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class EventDungeonTest
{
    // Job 42: a tower floor fought to the end (Defend held and let go, Attack pressed and released); the score
    // goes to the board and the rank comes back.
    [Fact]
    public void TowerFloorWonSendsTheScoreAndTheRankComesBack()
    {
        using (var s = new EventSession()) {
            s.SignIn();
            EventPageUIController ui = s.OpenEventPage();
            EventSession.Tap(ui.BattlePanel, "Battle");
            EventMonster monster = GameDataInitiator.Instance.EventMonsterList.EventMonsters[(int)EventSession.Player.EndlessTower.EventMonsterId];
            EventSession.Tap(ui.NextFloorPanel, "Go");
            Assert.True(EventSession.Run(() => SceneManager.GetActiveScene().name == "EventDungeon"));

            Assert.True(EventSession.Run(() => EventBattleUIController.Instance != null && EventBattleUIController.Instance.DefendButton.activeSelf));
            EventBattleUIController buttons = EventBattleUIController.Instance;
            EventTrigger defend = buttons.DefendButton.GetComponent<EventTrigger>();
            defend.OnPointerDown(null);
            Engine.Run(0.5f);
            Assert.True(EventDungeonController.Instance.Hero.Data.IsDefend);
            defend.OnPointerUp(null);
            Assert.False(EventDungeonController.Instance.Hero.Data.IsDefend);

            // The warning fills over the 0.7 s before the blow's tolerance plus its 0.075 s overlap: about half
            // full (a frame or two more) 0.4 s into the 1 s attack.
            MonsterAnimator enemy = EventDungeonController.Instance.EnemyController.MonsterAnimator;
            Assert.True(EventSession.Run(() => enemy.Animation.AnimationName == enemy.AttackName));
            Engine.Run(0.4f);
            Assert.InRange(EventDungeonController.Instance.ExclamationImage.fillAmount, 0.5f, 0.7f);

            EventTrigger attack = buttons.AttackButton.GetComponent<EventTrigger>();
            EventDungeonUIController panels = EventDungeonUIController.Instance;
            Assert.True(EventSession.Run(() => {
                if (buttons.AttackButton.activeSelf)
                {
                    attack.OnPointerDown(null);
                    attack.OnPointerUp(null);
                }
                return panels.WinningPanel.activeSelf || panels.LosePanel.activeSelf;
            }, 120f));
            Assert.True(panels.WinningPanel.activeSelf);
            PlayerEndlessTower tower = EventSession.Player.EndlessTower;
            Assert.Equal(2, (int)tower.Floor);
            // Points, the speed bonus (x2, x1.6, x1.3 or none) and the HP bonus (over 75%: 10, over 50%: 5, else 3).
            int point = (int)monster.Point;
            long hpBonus = tower.HPPercentage > 75 ? 10 : tower.HPPercentage > 50 ? 5 : 3;
            Assert.Contains(tower.Score - hpBonus - point, new long[] { point * 2, (long)Math.Floor(point * 1.6f), (long)Math.Floor(point * 1.3f), point });
            Assert.Equal(tower.Score.ToString(), panels.WinViewer.Score.text);
            Assert.Equal((long)tower.Score, OnyxController.Instance.TowerBoard.YourScore);
            Assert.Equal(1, OnyxController.Instance.TowerBoard.YourRank);
        }
    }
}
