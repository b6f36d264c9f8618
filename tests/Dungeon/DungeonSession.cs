using System;
using UnityEngine;

// A started game (boot, then the tavern) with the player taken into a dungeon scene, and the moves
// of a fight as the battle buttons make them.
sealed class DungeonSession : IDisposable
{
    readonly BootSession _boot = new BootSession().SkipComic();

    public DungeonSession()
    {
        _boot.Start();
    }

    public PlayerDataController Player { get { return PlayerDataController.Instance; } }
    public string Scene { get { return _boot.Scene; } }
    public BattleController Battle { get { return BattleController.Instance; } }
    public DungeonUIController UI { get { return DungeonUIController.Instance; } }
    public EnemyVisualController Enemy { get { return Battle.EnemyController; } }

    public void Type(string line)
    {
        _boot.Type(line);
    }

    // The floor picked on the floor selection, then into the battle.
    public void EnterFloor(int floor)
    {
        LocalStorageRepository.SetInt("mr_gnome_selected_floor", floor);
        SceneController.Instance.MoveToDungeon();
        Engine.Run(0.5f);
    }

    // Runs until the monster's blow is that many seconds away.
    public void UntilBlowIn(float seconds)
    {
        MonsterAnimator monster = Enemy.MonsterAnimator;
        if (!Engine.RunUntil(() => monster.Animation.AnimationName == monster.AttackName, 10f))
            throw new TimeoutException("no attack");
        Engine.Run(monster.Animation.Skeleton.Data.FindAnimation(monster.AttackName).Duration - seconds);
    }

    // Attacks each time the hero can until the monster falls and the win panels are up.
    public void AttackToWin()
    {
        for (int i = 0; i < 40 && !UI.SkipEventPanel.activeSelf; i++)
        {
            Type("tap Attack");
            Engine.Run(1f);
        }
        Engine.Run(1f);
    }

    // Waits, never striking, until the hero falls.
    public void WaitToLose()
    {
        if (!Engine.RunUntil(() => UI.LosePanel.activeSelf, 120f)) throw new TimeoutException("no defeat");
        Engine.Run(0.5f);
    }

    public void Dispose()
    {
        _boot.Dispose();
    }
}
