/*
 * Plays a DOTween scale bounce in three 0.2 s linear steps, chained by OnComplete. The object
 * grows by SizeMultiplier, shrinks to the original divided by it, then returns to the original.
 * For example, scale 1 with 1.2 goes to 1.2, then about 0.833, then 1.
 */
using DG.Tweening;
using UnityEngine;

public class UIBounceAnimator : MonoBehaviour
{
    #region Data Member

    private Vector3 _originalScale;
    private Vector3 _originalPosition;

    public float SizeMultiplier = 1.2f;
    #endregion

    #region MonoBehaviour

    private void Start()
    {
        // Every bounce is relative to the scale taken here at Start.
        _originalScale = gameObject.transform.localScale;
        _originalPosition = gameObject.transform.localPosition;
    }

    #endregion

    #region Public

    public void StartBounce()
    {
        // Finishes any running tween and restores the scale, so a restart does not build on a
        // half-done bounce.
        gameObject.transform.DOComplete();
        gameObject.transform.localScale = _originalScale;
        BounceUp();
    }

    public void BounceUp()
    {
        gameObject.transform.DOScale(_originalScale * SizeMultiplier, 0.2f)
            .SetEase(Ease.Linear)
            .OnComplete(BounceDown);
    }

    public void BounceDown()
    {
        gameObject.transform.DOScale(_originalScale / SizeMultiplier, 0.2f).SetEase(Ease.Linear)
            .OnComplete(BackNormal);
    }

    public void BackNormal()
    {
        gameObject.transform.DOScale(_originalScale, 0.2f).SetEase(Ease.Linear);
    }

    #endregion
}
