using Renvetra.Onyx.Unity;
using Renvetra.Onyx.Unity.Object;
using UnityEngine;

/// <summary>
/// Persistent singleton that starts the Onyx SDK (restoring a cached sign-in) and holds the two
/// event leaderboards.
/// </summary>
public class OnyxController : MonoBehaviour
{
    private static OnyxController _instance;
    public static OnyxController Instance
    {
        get { return _instance; }
    }

    // The game id is a number given by the platform; the api key is a placeholder until a real
    // one is issued.
    public string GameId = "0";
    public string ApiKey = "ONYX_API_KEY_PLACEHOLDER";
    public string TowerBoardId = "1";
    public string CoinBoardId = "2";

    public OnyxManager Onyx
    {
        get { return OnyxManager.Instance; }
    }

    public LeaderboardObject TowerBoard { get; private set; }
    public LeaderboardObject CoinBoard { get; private set; }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);

            Onyx.Init(GameId, ApiKey);
            TowerBoard = Onyx.Leaderboard.CreateLeaderboard(TowerBoardId);
            CoinBoard = Onyx.Leaderboard.CreateLeaderboard(CoinBoardId);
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

    public bool IsAuthenticated()
    {
        return Onyx.User.IsAuthenticated;
    }
}
