using UnityEngine;

/// <summary>
/// Persistent singleton playing the music, the sound effects and the customers' voices, each on
/// its own AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    public static SoundManager Instance
    {
        get { return _instance; }
    }

    public AudioSource BGMSource;
    public AudioSource SFXSource;
    public AudioSource VoiceSource;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void PlayBGM(AudioClip clip)
    {
        BGMSource.clip = clip;
        BGMSource.loop = true;
        BGMSource.Play();
    }

    public void StopBGM()
    {
        BGMSource.Stop();
    }

    public void PlaySFX(AudioClip clip)
    {
        SFXSource.PlayOneShot(clip);
    }

    /// <summary>
    /// A new line cuts off the one still being spoken.
    /// </summary>
    public void PlayVoice(AudioClip clip)
    {
        VoiceSource.Stop();
        VoiceSource.clip = clip;
        VoiceSource.Play();
    }

    public void MuteBGM(bool isMute)
    {
        BGMSource.mute = isMute;
    }

    /// <summary>
    /// Voices count as sound effects.
    /// </summary>
    public void MuteSFX(bool isMute)
    {
        SFXSource.mute = isMute;
        VoiceSource.mute = isMute;
    }
}
