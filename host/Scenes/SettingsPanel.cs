using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The settings panel of the HUD, for the scene that holds it (the tavern): music and sound
    /// toggles with their off icons, the version label and the language buttons. Its listeners sit
    /// on an active "Settings" object under parent, so the saved mutes are restored when the scene
    /// starts; the panel itself starts closed. Returns the panel, for PlayerUIController.SettingPanel.
    /// </summary>
    public static class SettingsPanel
    {
        public static GameObject Build(GameObject parent)
        {
            GameObject settings = Object("Settings", parent);
            OptionListener options = settings.AddComponent<OptionListener>();
            LanguageViewer language = settings.AddComponent<LanguageViewer>();

            GameObject panel = Object("Setting Panel", settings, false);
            options.VersionText = Text("Version", panel);
            Button("Music", panel, options, "MuteBGM", "Music");
            options.MusicOffIcon = Object("Music Off", panel, false);
            Text("Icon", options.MusicOffIcon, "(off)");
            Button("Sound", panel, options, "MuteSFX", "Sound");
            options.SoundOffIcon = Object("Sound Off", panel, false);
            Text("Icon", options.SoundOffIcon, "(off)");
            Button("English", panel, language, "SelectEnglish", "English");
            Button("Japanese", panel, language, "SelectJapan", "日本語");
            return panel;
        }
    }
}
