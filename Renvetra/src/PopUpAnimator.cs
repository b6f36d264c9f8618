using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sits on a popup panel: the panel grows in when opened, and shrinks away and is hidden when
/// closed.
/// </summary>
public class PopUpAnimator : MonoBehaviour
{
    public float Duration = 0.2f;

    public void AnimateEnable()
    {
        transform.DOComplete();
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, Duration);
    }

    public void AnimateDisable()
    {
        transform.DOComplete();
        transform.DOScale(Vector3.zero, Duration).OnComplete(() =>
        {
            gameObject.SetActive(false);
            transform.localScale = Vector3.one;
        });
    }
}
