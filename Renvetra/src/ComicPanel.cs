using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One panel of a comic page: its picture fades in when the panel is played.
/// </summary>
public class ComicPanel : MonoBehaviour
{
    public GameObject Panel;
    public Image Picture;
    public float Duration = 0.5f;

    public void StartAnimate()
    {
        Color color = Picture.color;
        color.a = 0f;
        Picture.color = color;
        Picture.DOFade(1f, Duration);
    }
}
