/*
 * Keeps prizes won on the two event boards across scenes in one lasting instance. Awake builds one
 * LBData per board and subscribes to PrizeConn's two claim events. GetPrizes asks PrizeConn for
 * both boards, and each answer returns through its event to OnPrizeClaimed. That method stores the
 * prize and, if the event page is open, shows the claim panel. HavePrize reports whether either
 * board holds a prize.
 */
using UnityEngine;

/// <summary>
/// Persistent holder of the prize server connection and of the prizes won on the two event boards,
/// kept until the player claims them.
/// </summary>
public class LBPrizeController : MonoBehaviour
{
    private static LBPrizeController _instance;
    public static LBPrizeController Instance
    {
        get { return _instance; }
    }

    public LBPrizeConn PrizeConn;
    public string TowerLBId = "1";
    public string CoinLBId = "2";

    public LBData TowerLBData { get; private set; }
    public LBData CoinLBData { get; private set; }

    void Awake()
    {
        // A second copy destroys itself before subscribing, so each claim event reaches only one
        // handler.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);

        // Both boards' data exist only after Awake, so HavePrize and the claim handlers depend on
        // it having run.
        TowerLBData = new LBData();
        TowerLBData.Init("mr_lb_tower_prize");
        CoinLBData = new LBData();
        CoinLBData.Init("mr_lb_coin_prize");

        PrizeConn.OnTowerPrizeClaimed += OnTowerPrizeClaimed;
        PrizeConn.OnCoinPrizeClaimed += OnCoinPrizeClaimed;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public bool HavePrize()
    {
        return TowerLBData.HavePrize() || CoinLBData.HavePrize();
    }

    /// <summary>
    /// Asks the prize server for the prizes of the last ended period of both boards; the server
    /// gives each one once.
    /// </summary>
    public void GetPrizes()
    {
        // With no signed-in user there is no user id or session to send, so no request is made.
        if (!OnyxController.Instance.IsAuthenticated())
        {
            return;
        }
        string userId = OnyxController.Instance.Onyx.User.Profile.UserId;
        string sessionId = OnyxController.Instance.Onyx.SessionId;
        PrizeConn.GetPrizeTower(userId, sessionId);
        PrizeConn.GetPrizeCoin(userId, sessionId);
    }

    private void OnTowerPrizeClaimed(bool success, int errorCode, PrizeData prize, EventLastReward lastReward)
    {
        OnPrizeClaimed(TowerLBData, success, errorCode, prize, lastReward);
    }

    private void OnCoinPrizeClaimed(bool success, int errorCode, PrizeData prize, EventLastReward lastReward)
    {
        OnPrizeClaimed(CoinLBData, success, errorCode, prize, lastReward);
    }

    private void OnPrizeClaimed(LBData data, bool success, int errorCode, PrizeData prize, EventLastReward lastReward)
    {
        if (!success)
        {
            // The cast prints the error's enum name; a failed claim leaves the stored prizes
            // unchanged.
            Debug.Log("[LB Prize]: no prize (" + (LBPrizeConn.LBResultError)errorCode + ")");
            return;
        }
        data.AddPrize(prize, lastReward);
        // With no event page open the prize is still stored, and HavePrize reports it later.
        if (EventPageUIController.Instance != null)
        {
            EventPageUIController.Instance.DisplayClaimPrize();
        }
    }
}
