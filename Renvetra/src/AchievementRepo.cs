using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The achievements, one per PlayerAchievement.AchievementType, whose number is both the Id and
/// the index. Each has three tiers; tier k needs ReqQty[k] points and pays Prize[k].
/// </summary>
public class AchievementRepo : MonoBehaviour
{
    private static AchievementRepo _instance;
    public static AchievementRepo Instance
    {
        get { return _instance; }
    }

    public Achievement[] Achievements =
    {
        Tiers(0, 1, 10, 50), // PerfectBattle
        Tiers(1, 3, 7, 30), // Login
        Tiers(2, 5, 20, 100), // FairyHunt
        Tiers(3, 3, 6, 12), // RecipeLearnt
        Tiers(4, 5, 20, 100), // HunterCheck
        Tiers(5, 10, 50, 200), // DishMade
        Tiers(6, 5, 30, 100), // SubOrder
        Tiers(7, 1, 2, 4), // FullUpgrade
        Tiers(8, 5, 30, 100), // EnterDungeon
        Tiers(9, 5, 30, 100), // SuperBlock
        Tiers(10, 1, 5, 20), // DefeatRare
        Tiers(11, 1, 3, 10)  // PerfectRare
    };

    static Achievement Tiers(int id, int first, int second, int third)
    {
        return new Achievement
        {
            Id = id,
            ReqQty = new ObscuredInt[] { first, second, third },
            Prize = new[]
            {
                new LoginItem { Type = LoginRepo.LoginBonusType.COIN, Quantity = 100 },
                new LoginItem { Type = LoginRepo.LoginBonusType.ELIXIR, Quantity = 1 },
                new LoginItem { Type = LoginRepo.LoginBonusType.GEM, Quantity = 5 }
            }
        };
    }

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
}
