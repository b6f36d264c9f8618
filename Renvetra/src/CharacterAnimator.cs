using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays a character's looping Spine animations by name (customers, the player, the fairy, the
/// stove smoke). AnimateEmpty clears the skeleton so nothing plays.
/// </summary>
public class CharacterAnimator : MonoBehaviour
{
    public SkeletonAnimation Skeleton;
    public string IdleAnimation = "idle";
    public string TalkAnimation = "talk";
    public string WalkAnimation = "walk";

    public void AnimateIdle()
    {
        Play(IdleAnimation);
    }

    public void AnimateTalk()
    {
        Play(TalkAnimation);
    }

    public void AnimateWalk()
    {
        Play(WalkAnimation);
    }

    public void AnimateEmpty()
    {
        Skeleton.state.ClearTracks();
    }

    private void Play(string animationName)
    {
        Skeleton.state.SetAnimation(0, animationName, true);
        Skeleton.state.Apply(Skeleton.skeleton);
    }
}
