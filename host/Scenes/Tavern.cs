using Renvetra.Localize;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The tavern, the main scene. So far only what the start needs: the energy display and the
    /// level-up popups of the HUD.
    /// </summary>
    public static class TavernScene
    {
        public static void Build()
        {
            GameObject canvas = Object("Canvas");
            GameObject hud = Object("HUD", canvas);

            PlayerEnergyViewer energy = hud.AddComponent<PlayerEnergyViewer>();
            energy.EnergyText = Text("Energy", hud);
            energy.Timer = Text("Energy Timer", hud);

            LevelUpViewer levelUp = Add<LevelUpViewer>("Level Up", canvas);
            levelUp.LevelUpPanel = Object("Level Up Panel", levelUp.gameObject, false);
            Text("Title", levelUp.LevelUpPanel, "Level up!");
            levelUp.LevelText = Text("Level", levelUp.LevelUpPanel);
            Button("OK", levelUp.LevelUpPanel, levelUp, "ShowLevelUp", "OK");

            levelUp.RecipeReceivedPanel = Object("Recipe Panel", levelUp.gameObject, false);
            Text("Title", levelUp.RecipeReceivedPanel, "New recipe!");
            levelUp.RecipeName = Add<LocalizeLabel>("Recipe Name", levelUp.RecipeReceivedPanel);
            levelUp.RecipeIcon = Add<Image>("Recipe Icon", levelUp.RecipeReceivedPanel);
            Button("OK", levelUp.RecipeReceivedPanel, levelUp, "ShowRecipeBonus", "OK");

            levelUp.DiamondReceivedPanel = Object("Diamond Panel", levelUp.gameObject, false);
            Text("Title", levelUp.DiamondReceivedPanel, "Diamonds!");
            levelUp.DiamondText = Text("Amount", levelUp.DiamondReceivedPanel);
            Button("OK", levelUp.DiamondReceivedPanel, levelUp, "ShowDiamondBonus", "OK");
        }
    }
}
