/*
 * Turns a tap on this object's collider into an OnObjectClicked call with a tap sound. The tap is
 * ignored while any tracked UI panel is open or a main order event is playing.
 */
using UnityEngine;
using UnityEngine.Events;

public class TavernObject : MonoBehaviour
{
    public UnityAction OnObjectClicked = () => { };
    public AudioClip TapAudio;

    /// <summary>
    /// Unity calls this when a press starts and ends on the same collider.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        if (TavernUIController.Instance.IsUIOpened)
            return;
        if (MainOrderEventController.Instance != null && MainOrderEventController.Instance.IsEventPlaying)
        {
            return;
        }
        if (DiamondShop.Instance != null && DiamondShop.Instance.IsUIOpened)
        {
            return;
        }
        if (PlayerUIController.Instance != null && PlayerUIController.Instance.IsUIOpened)
        {
            return;
        }
        if (GeneralUIController.Instance != null && GeneralUIController.Instance.IsUIOpened)
        {
            return;
        }

        SoundManager.Instance.PlaySFX(TapAudio);
        OnObjectClicked();
    }
}
