/*
 * Plays a customer's Spine skeleton animations on track 0, naming each clip as AnimationPrefix
 * plus a state suffix, and reports when the walk-in or walk-out clip finishes. Start subscribes to
 * the Complete event, and AnimationComplete compares the current track 0 clip name to decide
 * whether to raise OnMovedIn or OnMovedOut.
 */
using UnityEngine;
using UnityEngine.Events;

public class CustomerAnimator : MonoBehaviour
{
    public Spine.Unity.SkeletonGraphic Animator;
    public string AnimationPrefix;
    public string IdleSuffix = "_idle", WalkInSuffix = "_walkin", WalkOutSuffix = "_walkout", HappySuffix = "_happy";
    public float WalkTime = 1.6f, HappyTime = 1;

    /// <summary>
    /// Empty default handlers let AnimationComplete invoke these even when nothing has subscribed.
    /// </summary>
    public UnityAction OnMovedIn = () => { };
    public UnityAction OnMovedOut = () => { };

    void Start()
    {
        Animator.AnimationState.Complete += AnimationComplete;
    }

    public void AnimateIdle()
    {
        Animator.AnimationState.SetAnimation(0, AnimationPrefix + IdleSuffix, true);
        // Apply poses the skeleton at once instead of waiting for the next update.
        Animator.AnimationState.Apply(Animator.Skeleton);
    }

    public void AnimateWalkOut()
    {
        Animator.AnimationState.SetAnimation(0, AnimationPrefix + WalkOutSuffix, false);
        Animator.AnimationState.Apply(Animator.Skeleton);
    }

    public void AnimateWalkIn()
    {
        Animator.AnimationState.SetAnimation(0, AnimationPrefix + WalkInSuffix, false);
        // Queues the looping idle clip to start WalkTime seconds into the walk-in, 1.6 s with the
        // default value.
        Animator.AnimationState.AddAnimation(0, AnimationPrefix + IdleSuffix, true, WalkTime);
        Animator.AnimationState.Apply(Animator.Skeleton);
    }

    public void AnimateHappy()
    {
        Animator.AnimationState.SetAnimation(0, AnimationPrefix + HappySuffix, false);
        Animator.AnimationState.Apply(Animator.Skeleton);
    }

    void AnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (Animator.AnimationState.GetCurrent(0).Animation.name == AnimationPrefix + WalkInSuffix)
        {
            OnMovedIn();
        }
        if (Animator.AnimationState.GetCurrent(0).Animation.name == AnimationPrefix + WalkOutSuffix)
        {
            OnMovedOut();
        }
    }
}
