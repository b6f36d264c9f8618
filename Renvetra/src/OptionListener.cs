/*
 * Drives the options screen. On start it reads the stored music and sound mute flags, applies them
 * to the sound manager, shows the matching off icons and shows the stored version string. Each
 * toggle flips its flag, applies it, stores it as 1 or 0 and refreshes its icon.
 */
using UnityEngine;
using UnityEngine.UI;
using RenvetraLocalizeKey;
using CodeStage.AntiCheat.ObscuredTypes;

public class OptionListener : MonoBehaviour
{
    public Text VersionText;
    public GameObject SoundOffIcon;
    public GameObject MusicOffIcon;
    bool _isBGMMute;
    bool _isSFXMute;
    void Start()
    {
        // A missing key reads as 0, so sound plays by default.
        _isBGMMute = ((int)LocalStorageRepository.GetInt("mr_bgm_mute", 0) == 1);
        SoundManager.Instance.MuteBGM(_isBGMMute);
        SetMusicIcon();

        _isSFXMute = ((int)LocalStorageRepository.GetInt("mr_sfx_mute", 0) == 1);
        SoundManager.Instance.MuteSFX(_isSFXMute);
        SetSoundIcon();

        // The default string is shown when no version has been stored.
        ObscuredString version = LocalStorageRepository.GetString("mr_version", "0.1");
        VersionText.text = "v" + version;
    }

    public void MuteBGM()
    {
        _isBGMMute = !_isBGMMute;
        SoundManager.Instance.MuteBGM(_isBGMMute);

        LocalStorageRepository.SetInt("mr_bgm_mute", _isBGMMute ? 1 : 0);
        SetMusicIcon();
    }

    public void MuteSFX()
    {
        _isSFXMute = !_isSFXMute;
        SoundManager.Instance.MuteSFX(_isSFXMute);

        LocalStorageRepository.SetInt("mr_sfx_mute", _isSFXMute ? 1 : 0);
        SetSoundIcon();
    }

    void SetMusicIcon()
    {
        if (_isBGMMute)
            MusicOffIcon.SetActive(true);
        else
            MusicOffIcon.SetActive(false);
    }

    void SetSoundIcon()
    {
        if (_isSFXMute)
            SoundOffIcon.SetActive(true);
        else
            SoundOffIcon.SetActive(false);
    }

}
