/*
 * Places the object at a start point, tweens it to a target with DOTween, then deactivates it and
 * notifies listeners through OnMovedIn.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class CoinMover : MonoBehaviour
{

    private Vector3 _targetPosition;

    /// <summary>
    /// Starts as an empty lambda, so invoking it with no subscribers does not throw.
    /// </summary>
    public UnityAction<CoinMover> OnMovedIn = (obj) => {};

    public void StartMoveIn(Vector3 start, Vector3 end){
        transform.position = start;
        _targetPosition = end;

        MoveIn();
    }

    private void MoveIn(){ 
        // The move always lasts half a second at constant speed, whatever the distance.
        transform.DOMove(_targetPosition, 0.5f).SetEase(Ease.Linear).OnComplete(DisableObject);
    }

    private void DisableObject(){
        transform.gameObject.SetActive(false);
        OnMovedIn(this);
    }

}
