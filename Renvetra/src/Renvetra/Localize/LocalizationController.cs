/*
 * Keeps the chosen language across scenes: the first instance applies the saved choice on Awake,
 * and SetEnglish or SetJapan store a new choice and apply it at once.
 */
using UnityEngine;

namespace Renvetra.Localize
{
    /// <summary>
    /// Persistent singleton behind the language buttons. The choice is saved under "mr_language" and
    /// restored on start.
    /// </summary>
    public class LocalizationController : MonoBehaviour
    {
        private static LocalizationController _instance;
        public static LocalizationController Instance
        {
            get { return _instance; }
        }

        void Awake()
        {
            // Only the first instance reads the stored value; a later copy is destroyed without
            // touching the language.
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
                Localize.SetLanguage((LanguageType)(int)LocalStorageRepository.GetInt("mr_language", (int)LanguageType.en));
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void OnDestroy()
        {
            // A destroyed duplicate never held the slot, so this check keeps it from clearing the
            // live instance.
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public void SetEnglish()
        {
            SetLanguage(LanguageType.en);
        }

        public void SetJapan()
        {
            SetLanguage(LanguageType.jp);
        }

        void SetLanguage(LanguageType language)
        {
            // Saved before it is applied, so the next Awake restores this same language.
            LocalStorageRepository.SetInt("mr_language", (int)language);
            Localize.SetLanguage(language);
        }
    }
}
