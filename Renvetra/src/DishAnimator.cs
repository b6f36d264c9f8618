using UnityEngine;
using DG.Tweening;

/// <summary>
/// Bounces a finished dish on its stove until it is collected.
/// </summary>
public class DishAnimator : MonoBehaviour
{
    public float BounceHeight = 10f;
    public float BounceTime = 0.4f;

    private Vector3 _startPosition;
    private bool _isBouncing;

    void Awake()
    {
        _startPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        StopBouncing();
    }

    public void StartBouncing()
    {
        if (_isBouncing)
            return;

        _isBouncing = true;
        BounceUp();
    }

    /// <summary>
    /// Ends the bounce where it started; the flag is cleared first so the completed tween does not
    /// queue the next one.
    /// </summary>
    public void StopBouncing()
    {
        _isBouncing = false;
        transform.DOComplete(false);
        transform.localPosition = _startPosition;
    }

    void BounceUp()
    {
        if (!_isBouncing)
            return;

        transform.DOLocalMoveY(_startPosition.y + BounceHeight, BounceTime).SetEase(Ease.OutQuad).OnComplete(BounceDown);
    }

    void BounceDown()
    {
        if (!_isBouncing)
            return;

        transform.DOLocalMoveY(_startPosition.y, BounceTime).SetEase(Ease.InCirc).OnComplete(BounceUp);
    }
}
