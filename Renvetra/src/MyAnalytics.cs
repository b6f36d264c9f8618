/*
 * Forwards game milestones, battles and purchases to AnalyticsService as named events. Each call
 * passes the event name followed by alternating parameter names and values. The object is kept
 * across scenes, and a duplicate created by a reloaded scene destroys itself, so a single instance
 * sends the events.
 */
using Analytics;
using UnityEngine;

/// <summary>
/// Persistent singleton turning the game's milestones and purchases into analytics events.
/// </summary>
public class MyAnalytics : MonoBehaviour
{
    private static MyAnalytics _instance;
    public static MyAnalytics Instance
    {
        get { return _instance; }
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

    /// <summary>
    /// The date is sent as the caller's string, unparsed, beside the first-time type.
    /// </summary>
    public void SendFirstTimeData(string type, string date)
    {
        AnalyticsService.LogEvent("first_time", "type", type, "date", date);
    }

    public void SendLevelUp(int level)
    {
        AnalyticsService.LogEvent("level_up", "level", level);
    }

    public void SendMainOrderFinished(int orderId)
    {
        AnalyticsService.LogEvent("main_order_finished", "order", orderId);
    }

    public void SendEnterDungeon(int dungeonId)
    {
        AnalyticsService.LogEvent("enter_dungeon", "dungeon", dungeonId);
    }

    public void SendSkipDungeon(int dungeonId)
    {
        AnalyticsService.LogEvent("skip_dungeon", "dungeon", dungeonId);
    }

    /// <summary>
    /// The result goes out as the caller's integer, unmapped. Rare fights use a separate event name
    /// with the same four parameters.
    /// </summary>
    public void SendBattle(int dungeonId, int equipLevel, int result, bool isRevived)
    {
        AnalyticsService.LogEvent("battle", "dungeon", dungeonId, "equip_level", equipLevel, "result", result, "revived", isRevived);
    }

    public void SendRareBattle(int dungeonId, int equipLevel, int result, bool isRevived)
    {
        AnalyticsService.LogEvent("rare_battle", "dungeon", dungeonId, "equip_level", equipLevel, "result", result, "revived", isRevived);
    }

    /// <summary>
    /// Paid and free revives are separate events, both keyed only by dungeon.
    /// </summary>
    public void SendReviveData(int dungeonId)
    {
        AnalyticsService.LogEvent("revive", "dungeon", dungeonId);
    }

    public void SendFreeRevive(int dungeonId)
    {
        AnalyticsService.LogEvent("free_revive", "dungeon", dungeonId);
    }

    /// <summary>
    /// Purchase events carry the amount bought, or for ingredients and recipes the name string the
    /// caller passes.
    /// </summary>
    public void SendBuyCoin(int quantity)
    {
        AnalyticsService.LogEvent("buy_coin", "quantity", quantity);
    }

    public void SendBuyElixir(int quantity)
    {
        AnalyticsService.LogEvent("buy_elixir", "quantity", quantity);
    }

    public void SendBuyIngredient(string name)
    {
        AnalyticsService.LogEvent("buy_ingredient", "name", name);
    }

    public void SendBuyRecipe(string name)
    {
        AnalyticsService.LogEvent("buy_recipe", "name", name);
    }

    public void SendExpandInventory(int slots)
    {
        AnalyticsService.LogEvent("expand_inventory", "slots", slots);
    }

    /// <summary>
    /// Stove expansions report both the stove type and a stove count, so the types can be told
    /// apart.
    /// </summary>
    public void SendExpandStove(int stoveType, int stoves)
    {
        AnalyticsService.LogEvent("expand_stove", "type", stoveType, "stoves", stoves);
    }

    /// <summary>
    /// Finishing and forcing a cook each report the recipe id and the diamonds the caller says were
    /// spent.
    /// </summary>
    public void SendFinishCook(int recipeId, int diamonds)
    {
        AnalyticsService.LogEvent("finish_cook", "recipe", recipeId, "diamonds", diamonds);
    }

    public void SendForceCookData(int recipeId, int diamonds)
    {
        AnalyticsService.LogEvent("force_cook", "recipe", recipeId, "diamonds", diamonds);
    }

    public void SendWantedAds(string date)
    {
        // The wanted-ad event carries only a date string supplied by the caller.
        AnalyticsService.LogEvent("wanted_ads", "date", date);
    }
}
