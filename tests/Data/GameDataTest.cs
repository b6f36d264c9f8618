using System;
using System.IO;
using System.Linq;
using Renvetra.Localize;
using UnityEngine;
using Xunit;

public class GameDataTest
{
    static bool HasKey(string name)
    {
        return Enum.IsDefined(typeof(LocalizeKey), name);
    }

    [Fact]
    public void BootLoadsEveryTableWithTheIdsTheCodeAssumes()
    {
        BootSession.Clean();
        new GameObject("Game Data").AddComponent<GameDataInitiator>();
        var repos = new GameObject("Repositories");
        var achievements = repos.AddComponent<AchievementRepo>();
        var login = repos.AddComponent<LoginRepo>();
        Assert.True(Engine.RunUntil(() => GameDataInitiator.Instance.IsLoaded, 1f));
        var data = GameDataInitiator.Instance;

        // Array sizes are the largest id + 1; ingredients count the cooked dishes (ids 10-21).
        Assert.Equal(22, data.GetMaxIDIngredients());
        Assert.Equal(12, data.GetMaxIDRecipes());
        Assert.Equal(4, data.GetMaxIDMonsters());
        Assert.Equal(4, data.GetMaxIDEquips());
        Assert.Equal(4, data.GetMaxIDDungeon());
        Assert.Equal(5, data.GetMaxFairySkin());
        Assert.Equal(8, data.GetMaxCustomer());

        // Starting recipe, sword and floor; levels start at 1 with no exp.
        Assert.Equal(Recipe.RecipeType.Boil, (int)data.RecipesList.GetRecipe(0).Type);
        Assert.True(data.EquipList.Equips.ContainsKey(0) && data.FloorsList.Floors.ContainsKey(0));
        Assert.Equal(0, (int)data.LevelList.Levels[1]);

        // Main orders 0..3 first, then side orders; one side order is open to a new player.
        var orders = data.OrderList;
        Assert.Equal(new[] { 0, 1, 2, 3 }, orders.MainOrders.Keys.OrderBy(k => k));
        Assert.Equal(Enumerable.Range(4, 8), orders.SideOrders.Keys.OrderBy(k => k));
        Assert.Contains(orders.SideOrders.Values, o => o.MinLevel <= 1 && o.EquipIdReq == 0);
        Assert.All(orders.MainOrders.Values, o => Assert.InRange((int)o.RecipeRewardId, 0, data.GetMaxIDRecipes() - 1));

        // Every main order leaves a side customer to draw from [MainOrders.Count - 1, GetMaxCustomer()).
        Assert.All(orders.MainOrders.Values, o => Assert.Contains(
            Enumerable.Range(orders.MainOrders.Count - 1, data.GetMaxCustomer() - orders.MainOrders.Count + 1),
            c => data.CustomerList.Customers.ContainsKey(c) && c != o.CustomerId));

        // Floor id == monster id == equip id == meat id, sprite id == ingredient id.
        Assert.All(data.FloorsList.Floors.Values, f => Assert.True(f.MonsterId == f.Id && f.EquipId == f.Id));
        Assert.All(data.MonsterList.Monsters.Values, m => Assert.Equal((int)m.Id, (int)m.IngredientId));
        Assert.All(data.IngredientsList.Ingredients.Values.Concat(data.IngredientsList.RecipeIngredients.Values),
            i => Assert.Equal((int)i.Id, (int)i.SpriteId));

        Assert.Equal(100f, data.EventMonsterList.EventMonsters.Values.Sum(m => (float)m.Chance), 3);
        Assert.True(data.HunterDungeonList.HunterDungeons[0].DungeonId.Length >= 1);
        Assert.Equal(5, data.TailorList.Tailors.Values.Select(t => t.Type).Distinct().Count());

        // Dialogues of every order and monster, each line "<Constant.ChatType>: text".
        var dialogueIds = orders.MainOrders.Values
            .SelectMany(o => new int[] { o.DialogId, o.EndDialogId, o.FinalDialogId, o.FinalEndDialogId })
            .Concat(data.MonsterList.Monsters.Values.Select(m => (int)m.ProcessDialogueId));
        Assert.All(dialogueIds, id =>
        {
            Assert.NotEmpty(data.DialogueList.Dialogues[id].TapChat);
            Assert.All(data.DialogueList.Dialogues[id].Chat.Split('\n'), line =>
                Assert.True(Enum.IsDefined(typeof(Constant.ChatType), line.Substring(0, line.IndexOf(": "))), line));
        });

        // Label keys the code builds from data ids.
        Assert.All(data.IngredientsList.Ingredients.Keys.Concat(data.IngredientsList.RecipeIngredients.Keys),
            id => Assert.True(HasKey("ING_NAME_" + id) && HasKey("ING_HINT_" + id)));
        Assert.All(data.FloorsList.Floors.Keys, id => Assert.True(HasKey("DUN_NAME_" + id) && HasKey("MON_NAME_" + id)
            && HasKey("WEAPON_NAME_" + id) && HasKey("FLOOR_REQUIREMENT_" + id) && HasKey("HUNTER_NAME_" + id)));
        Assert.All(data.TailorList.Tailors.Keys, id => Assert.True(HasKey("TAILOR_NAME_" + id) && HasKey("TAILOR_DESC_" + id)));
        Assert.All(data.FairySkinList.Fairies.Keys, id => Assert.True(HasKey("FAIRY_NAME_" + id) && HasKey("FAIRY_DESC_" + id)));
        Assert.All(data.CustomerList.Customers.Keys, id => Assert.True(HasKey("CUST_NAME_" + id)));

        // Achievements by PlayerAchievement.AchievementType, a prize per tier; a daily login cycle.
        Assert.Equal(12, achievements.Achievements.Length);
        Assert.All(Enumerable.Range(0, 12), i => Assert.Equal(i, (int)achievements.Achievements[i].Id));
        Assert.All(achievements.Achievements, a => Assert.True(a.Prize.Length >= a.ReqQty.Length));
        Assert.NotEmpty(login.LoginItems);
        Assert.All(login.LoginItems.Where(l => l.Type == LoginRepo.LoginBonusType.INGREDIENT),
            l => Assert.True(data.IngredientsList.HasIngredient(l.IngredientId)));
    }

    [Fact]
    public void LoaderGivenABufferReadsItInsteadOfResources()
    {
        BootSession.Clean();
        string resources = Engine.ResourcesFolder;
        byte[] levels = File.ReadAllBytes(Path.Combine(resources, "Data", "levels.bytes"));
        Engine.ResourcesFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "renvetra-empty-" + Guid.NewGuid().ToString("N"))).FullName;
        try
        {
            Assert.Throws<NullReferenceException>(() => new LevelList(null));
            var list = new LevelList(new FlatBuffers.ByteBuffer(levels));
            Assert.Equal(10, list.Levels.Count);
            Assert.Equal(2250, (int)list.Levels[10]);
        }
        finally
        {
            Engine.ResourcesFolder = resources;
        }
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

            Engine.Reset();
            Localize.SetLanguage(LanguageType.en);
            new GameObject("Localization").AddComponent<LocalizationController>();
            Assert.Equal("ニンジン", Localize.Get(LocalizeKey.ING_NAME_4));
        }
        finally
        {
            Localize.SetLanguage(LanguageType.en);
        }
    }
}
