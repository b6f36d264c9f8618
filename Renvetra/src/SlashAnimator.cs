using Spine.Unity;
using UnityEngine;

/// <summary>
/// One weapon's Spine effects: a slash per combo step and a block spark, each cleared to the empty
/// animation once it has played.
/// </summary>
public class SlashAnimator : MonoBehaviour
{
    public SkeletonGraphic Animator;
    public string[] SlashNames = { "vfx_slash_01", "vfx_slash_02", "vfx_slash_03" };
    public string BlockName = "vfx_block";
    public string EmptyName = "vfx_empty";

    public void AnimateSlash(int index)
    {
        Play(SlashNames[index % SlashNames.Length]);
    }

    public void AnimateBlock()
    {
        Play(BlockName);
    }

    private void Play(string animationName)
    {
        Animator.AnimationState.SetAnimation(0, animationName, false);
        Animator.AnimationState.AddAnimation(0, EmptyName, false, Animator.SkeletonData.FindAnimation(animationName).Duration);
    }
}
