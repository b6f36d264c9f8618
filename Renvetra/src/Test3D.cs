/*
 * Plays a hero death animation on start, then switches the same Animation component to a second
 * clip once the first clip's length has elapsed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test3D : MonoBehaviour
{
    public Animation Hero3DAnimator;
    public AnimationClip[] HeroDieState;

    void Start()
    {
        AnimateLose();
    }

    void Update()
    {

    }

    public void AnimateLose()
    {
        Debug.Log("Masuk");

        Debug.Log("Animate Die");
        Hero3DAnimator.clip = HeroDieState[0];
        Hero3DAnimator.Play();
        StartCoroutine(ResetDieAnimation(HeroDieState[0].length));
    }
    

    /// <summary>
    /// HeroDieState needs at least two clips. Index 0 plays first and its length sets the wait, so
    /// a 1.5-second clip means index 1 starts 1.5 seconds after AnimateLose.
    /// </summary>
    IEnumerator ResetDieAnimation(float delay)
    {
        Debug.Log("Delay: " + delay);
        yield return new WaitForSeconds(delay);
            
        Debug.Log("Aniamte die idle");
        Hero3DAnimator.clip = HeroDieState[1];
        Hero3DAnimator.Play();
    }
}
