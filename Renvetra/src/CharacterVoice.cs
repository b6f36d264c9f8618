using UnityEngine;

/// <summary>
/// A customer's voice clips: StartClip on the first line of the opening scene, EndClip on the first
/// line of the farewell scene, TapClip when tapped.
/// </summary>
public class CharacterVoice : MonoBehaviour
{
    public AudioClip StartClip;
    public AudioClip EndClip;
    public AudioClip TapClip;
}
