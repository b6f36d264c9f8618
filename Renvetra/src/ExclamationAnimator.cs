/*
 * Plays a one-shot Spine exclamation animation on a SkeletonGraphic, either at once or from a
 * coroutine. The coroutine waits, plays the clip, waits again and then switches track 0 to the
 * EmptyName animation, optionally calling a callback at the end. Each change sets track 0 without
 * looping and applies the state to the skeleton straight away, so the pose changes in the same
 * frame.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.Events;
using System.Collections;

public class ExclamationAnimator : MonoBehaviour
{
    public SkeletonGraphic Animator;

    public string ExclamationName;
    public string EmptyName = "vfx_mstwarning_00";

    private void Start()
    {
    }

    public void AnimateExclamation()
    {
        Animator.AnimationState.SetAnimation(0, ExclamationName, false);
        Animator.AnimationState.Apply(Animator.Skeleton);
    }

    /// <summary>
    /// Must be run with StartCoroutine, since it is an iterator.
    /// </summary>
    public IEnumerator AnimateExclamation(float delay)
    {
        yield return new WaitForSeconds(delay);

        Animator.AnimationState.SetAnimation(0, ExclamationName, false);
        Animator.AnimationState.Apply(Animator.Skeleton);

        // The second wait is delay minus the duration of the clip now on track 0; for example, a
        // delay of 1.5 s with a 0.5 s clip waits 1.0 s more.
        var waitAfterClip = delay - Animator.Skeleton.Data.FindAnimation(Animator.AnimationState.GetCurrent(0).Animation.name).Duration;
        yield return new WaitForSeconds(waitAfterClip);

        Animator.AnimationState.SetAnimation(0, EmptyName, false);
        Animator.AnimationState.Apply(Animator.Skeleton);
    }

    /// <summary>
    /// Runs the same sequence as the overload above, then calls OnComplete after EmptyName is set;
    /// a null callback is skipped.
    /// </summary>
    public IEnumerator AnimateExclamation(float delay, UnityAction OnComplete)
    {
        yield return new WaitForSeconds(delay);

        Animator.AnimationState.SetAnimation(0, ExclamationName, false);
        Animator.AnimationState.Apply(Animator.Skeleton);

        var waitAfterClip = delay - Animator.Skeleton.Data.FindAnimation(Animator.AnimationState.GetCurrent(0).Animation.name).Duration;
        yield return new WaitForSeconds(waitAfterClip);

        Animator.AnimationState.SetAnimation(0, EmptyName, false);
        Animator.AnimationState.Apply(Animator.Skeleton);

        OnComplete?.Invoke();
    }

    /// <summary>
    /// Its parameters are ignored: it reads track 0 directly and swaps in EmptyName only while
    /// ExclamationName is still playing there.
    /// </summary>
    private void ResetAnimation(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (Animator.AnimationState.GetCurrent(0).Animation.name == ExclamationName)
        {
            Animator.AnimationState.SetAnimation(0, EmptyName, false);
            Animator.AnimationState.Apply(Animator.Skeleton);
        }
    }
}
