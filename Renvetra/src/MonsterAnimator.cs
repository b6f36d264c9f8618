using UnityEngine;
using Spine.Unity;

/// <summary>
/// Sits on a battle monster prefab ("Dungeon/Monster" + id) and plays its Spine animations. After a
/// one-shot clip the monster returns to its idle loop, or to the stun loop while stunned.
/// </summary>
public class MonsterAnimator : MonoBehaviour
{
    public SkeletonAnimation Animation;
    public GameObject RareEffect;

    public string IdleName = "idle";
    public string AttackName = "attack";
    public string HurtName = "hurt";
    public string CounterHurtName = "hurt_counter";
    public string StunName = "stun";
    public string DieName = "die";

    // Seconds before a hit lands in which a block or counter still counts.
    public float Tolerance = 0.3f;

    private bool _isStun;

    public void SetStun(bool value)
    {
        _isStun = value;
    }

    public void SetRare(bool value)
    {
        RareEffect.SetActive(value);
    }

    public float GetTolerance()
    {
        return Tolerance;
    }

    public void AnimateIdle()
    {
        Animation.state.SetAnimation(0, _isStun ? StunName : IdleName, true);
    }

    /// <summary>
    /// Returns the attack clip's length, the time until the hit lands.
    /// </summary>
    public float AnimateAttack()
    {
        PlayOnce(AttackName);
        return Animation.Skeleton.Data.FindAnimation(AttackName).Duration;
    }

    public void AnimateHurt(bool isCounter)
    {
        PlayOnce(isCounter ? CounterHurtName : HurtName);
    }

    public void AnimateStun()
    {
        Animation.state.SetAnimation(0, StunName, true);
    }

    public void AnimateDie()
    {
        Animation.state.SetAnimation(0, DieName, false);
    }

    private void PlayOnce(string animationName)
    {
        Animation.state.SetAnimation(0, animationName, false);
        // The loop is chosen now; a stun set later shows from the next AnimateIdle or AnimateStun.
        Animation.state.AddAnimation(0, _isStun ? StunName : IdleName, true, Animation.Skeleton.Data.FindAnimation(animationName).Duration);
    }
}
