/*
 * Runs a callback repeatedly on a coroutine with a fixed delay in seconds, and keeps its
 * GameObject alive across scene loads so running schedules outlive scene changes.
 */
using System;
using System.Collections;
using UnityEngine;

public class OnyxCron : MonoBehaviour {

    // Call only once
    void Start () {
        DontDestroyOnLoad (this.gameObject);
    }

    // Update is called once per frame
    void Update () {

    }

    public Coroutine CreateCron (Action function, int secondDelay, int repeatCount, bool isCallOnStart) {
        // The returned Coroutine is the handle DestroyCron needs to stop the schedule.
        return StartCoroutine (CronRunner (function, secondDelay, repeatCount, isCallOnStart));
    }

    public void DestroyCron(Coroutine routine){
        if(routine != null){
            StopCoroutine(routine);
        }
    }

    /// <summary>
    /// Counts every call, including the immediate one: repeatCount 3 with isCallOnStart gives one
    /// call at once and two more after each delay. With 0 and isCallOnStart there is one call; with
    /// 0 and no start call, none. Negative counts repeat until stopped.
    /// </summary>
    private IEnumerator CronRunner (Action function, int secondDelay, int repeatCount, bool isCallOnStart) {

        if (isCallOnStart) {
            function ();
            if (repeatCount > 0) {
                repeatCount--;
            }
        }

        // A negative count is never decremented, so it never reaches zero.
        while (repeatCount != 0) {
            yield return new WaitForSeconds (secondDelay);
            function ();
            if (repeatCount > 0) {
                repeatCount--;
            }
        }
    }
}
