/*
 * Tests of the data tables and localisation on a bare engine, without a boot scene. The first test
 * adds only the data loader and the achievement repository and checks the ids that other code
 * indexes by. The second builds labels by hand, switches to Japanese and checks that the choice
 * survives an engine reset, which keeps PlayerPrefs.
 */
using System.Linq;
using Renvetra.Localize;
using UnityEngine;
using Xunit;

public class GameDataTest
{
    [Fact]
    public void BootLoadsEveryTableWithTheIdsTheCodeAssumes()
    {
        BootSession.Clean();
        new GameObject("Game Data").AddComponent<GameDataInitiator>();
        var achievements = new GameObject("Repositories").AddComponent<AchievementRepo>();
        // Loading must finish within one second of frames.
        Assert.True(Engine.RunUntil(() => GameDataInitiator.Instance.IsLoaded, 1f));
        var data = GameDataInitiator.Instance;

        // The starting recipe (boiled), sword, floor, level, hunter map and tower monster.
        Assert.Equal(Recipe.RecipeType.Boil, (int)data.RecipesList.GetRecipe(0).Type);
        Assert.True(data.EquipList.Equips.ContainsKey(0) && data.FloorsList.Floors.ContainsKey(0) && data.LevelList.Levels.ContainsKey(1)
            && data.HunterDungeonList.HunterDungeons.ContainsKey(0) && data.EventMonsterList.EventMonsters.ContainsKey(0));

        // Main orders keyed 0..M-1, then side orders; each main order gifts a recipe by its id.
        var orders = data.OrderList;
        Assert.Equal(Enumerable.Range(0, orders.MainOrders.Count), orders.MainOrders.Keys.OrderBy(k => k));
        Assert.Equal(Enumerable.Range(orders.MainOrders.Count, orders.SideOrders.Count), orders.SideOrders.Keys.OrderBy(k => k));
        // Each main order's recipe reward is a valid recipe id, from 0 to one less than
        // GetMaxIDRecipes.
        Assert.All(orders.MainOrders.Values, o => Assert.InRange((int)o.RecipeRewardId, 0, data.GetMaxIDRecipes() - 1));

        // Floor id == monster id == equip id == meat id, sprite id == ingredient id.
        Assert.All(data.FloorsList.Floors.Values, f => Assert.True(f.MonsterId == f.Id && f.EquipId == f.Id));
        Assert.All(data.MonsterList.Monsters.Values, m => Assert.Equal((int)m.Id, (int)m.IngredientId));
        Assert.All(data.IngredientsList.Ingredients.Values.Concat(data.IngredientsList.RecipeIngredients.Values),
            i => Assert.Equal((int)i.Id, (int)i.SpriteId));

        // Achievements indexed by PlayerAchievement.AchievementType.
        Assert.All(Enumerable.Range(0, 12), i => Assert.Equal(i, (int)achievements.Achievements[i].Id));
    }

    [Fact]
    public void LanguageSwitchRelabelsLabelsAndIsKeptForTheNextStart()
    {
        BootSession.Clean();
        try
        {
            new GameObject("Localization").AddComponent<LocalizationController>();
            var buttons = new GameObject("Language").AddComponent<LanguageViewer>();
            var name = new GameObject("Name").AddComponent<LocalizeLabel>();
            var day = new GameObject("Day").AddComponent<LocalizeLabel>();
            name.SetSuffix(" x3", "ING_NAME_4");
            day.SetDay(2, "DAY");
            Assert.Equal("Carrot x3", name.text);
            Assert.Equal("Day 2", day.text);

            buttons.SelectJapan();
            Assert.Equal("ニンジン x3", name.text);
            Assert.Equal("2日目", day.text);

            // Reset drops every object but keeps PlayerPrefs, and English is then set in memory,
            // so Japanese after a new controller can only come from the stored choice.
            Engine.Reset();
            Localize.SetLanguage(LanguageType.en);
            new GameObject("Localization").AddComponent<LocalizationController>();
            Assert.Equal("ニンジン", Localize.Get(LocalizeKey.ING_NAME_4));
        }
        finally
        {
            // The language setting is static and outlives the test, so it is put back to English
            // for the tests that follow.
            Localize.SetLanguage(LanguageType.en);
        }
    }
}
