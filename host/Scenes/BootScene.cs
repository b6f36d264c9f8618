/*
 * Builds the boot scene in code. It adds the persistent controllers and repositories as root
 * objects, a VersionManager whose version link goes through the chosen server, and a SceneLoader
 * tied to it. The loader gets two hidden panels: a forced update with only an Update button, and
 * an optional update with Update and Later. Their buttons call the loader's OpenStore and
 * SkipUpdate by name, as inspector bindings would.
 */
using Renvetra.Localize;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The first scene: the persistent objects every later scene relies on, the version check and
    /// its update popups. SceneLoader moves on to the comic or the tavern.
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            Add<GameDataInitiator>("Game Data");
            Add<AchievementRepo>("Achievement Repo");
            Add<LoginRepo>("Login Repo");
            Add<IngredientResourcesRepository>("Ingredient Resources");
            Add<LocalizationController>("Localization");
            Add<PlayerDataController>("Player Data");
            Add<SceneController>("Scene Controller");
            Add<SoundManager>("Sound Manager");
            Add<MyAnalytics>("Analytics");
            Add<MyAds>("Ads");
            Add<PushNotifController>("Push Notif Controller");
            // The game id comes from the --game-id option.
            Add<OnyxController>("Onyx Controller").GameId = Settings.GameId;
            EventPageScene.BuildServices();

            VersionManager version = Add<VersionManager>("Version Manager");
            // Settings.OnServer turns the link toward the server given on the command line.
            version.XMLVersionLink = Settings.OnServer(version.XMLVersionLink);

            SceneLoader loader = Add<SceneLoader>("Scene Loader");
            loader.Version = version;

            GameObject canvas = Object("Canvas");
            // Built inactive; the loader shows one of the two panels when the version check calls
            // for it.
            loader.ForceUpdatePanel = Object("Force Update", canvas, false);
            Text("Message", loader.ForceUpdatePanel, "A new version is out. Please update the game to keep playing.");
            Button("Update", loader.ForceUpdatePanel, loader, "OpenStore", "Update");

            loader.UpdatePanel = Object("Update", canvas, false);
            Text("Message", loader.UpdatePanel, "A new version is out. Update now?");
            Button("Update", loader.UpdatePanel, loader, "OpenStore", "Update");
            Button("Later", loader.UpdatePanel, loader, "SkipUpdate", "Later");
        }
    }
}
