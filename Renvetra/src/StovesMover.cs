/*
 * Plays a staggered "pop-in" animation over the stoves of one group. Animate picks the group by
 * type and starts the AnimatePop coroutine. AnimatePop records which stoves were active, hides
 * them all, then reveals the active ones one by one with a scale tween. The recorded array and
 * states are kept in fields so that a later Animate call can restore a run it interrupts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Stoves mover
/// Move stove from spare to designated place
/// </summary>
public class StovesMover : MonoBehaviour
{
    public GameObject[] BoilStoves;
    public GameObject[] CookStoves;
    public GameObject[] ProcessStoves;
    public GameObject[] OtherStoves;

    public float PopSpeed = 0.2f;
    public float Delay = 0.1f;

    Coroutine _animation = null;
    GameObject[] _animatedStoves;
    bool[] _activeStatus;

    #region Public Methods
    /// <summary>
    /// Call when moving a stove
    /// </summary>
    /// <param name="type">stove type</param>
    public void Animate(int type)
    {
        if (_animation != null)
        {
            StopCoroutine(_animation);
            _animation = null;
            // An interrupted run could leave stoves hidden, so each one is set back to the active
            // state recorded when that run started.
            for (int i = 0; i < _animatedStoves.Length; i++)
            {
                _animatedStoves[i].SetActive(_activeStatus[i]);
            }
        }

        // A type matching none of the four groups starts nothing, but the restore above still
        // runs.
        if (type == (int)BusinessData.StoveType.Boil)
        {
            _animation = StartCoroutine(AnimatePop(BoilStoves));
        }
        else if (type == (int)BusinessData.StoveType.Cook)
        {
            _animation = StartCoroutine(AnimatePop(CookStoves));
        }
        else if (type == (int)BusinessData.StoveType.Process)
        {
            _animation = StartCoroutine(AnimatePop(ProcessStoves));
        }
        else if (type == (int)BusinessData.StoveType.Others)
        {
            _animation = StartCoroutine(AnimatePop(OtherStoves));
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Animate dropping stoves
    /// </summary>
    /// <param name="stoves">stoves already moved</param>
    /// <returns></returns>
    private IEnumerator AnimatePop(GameObject[] stoves)
    {
        _activeStatus = new bool[stoves.Length];
        _animatedStoves = stoves;
        for (int i = 0; i < stoves.Length; i++)
        {
            _activeStatus[i] = stoves[i].activeSelf;
            _animatedStoves[i].SetActive(false);
        }

        for (int i = 0; i < stoves.Length; i++)
        {
            if (_activeStatus[i])
            {
                _animatedStoves[i].SetActive(true);
                // Finishing any running scale tween first means localScale is the final size, not
                // a half-shrunk value from an earlier pop.
                stoves[i].transform.DOComplete(false);
                Vector3 oldScale = stoves[i].transform.localScale;
                _animatedStoves[i].transform.localScale = Vector3.zero;
                _animatedStoves[i].transform.DOScale(oldScale, PopSpeed).SetEase(Ease.Linear);
            }
            // The delay also applies after inactive stoves. For example, with 4 stoves and Delay
            // 0.1, the last stove starts at 0.3 s and the coroutine ends at about 0.4 s.
            yield return new WaitForSeconds(Delay);
        }

        _animation = null;
    }
    #endregion
}
