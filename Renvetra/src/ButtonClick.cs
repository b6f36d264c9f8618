/*
 * Hands ButtonClip to SoundManager.Instance.PlaySFX whenever PlayAudio is invoked.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {

    public AudioClip ButtonClip;

    public void PlayAudio()
    {
        SoundManager.Instance.PlaySFX(ButtonClip);
    }
}
