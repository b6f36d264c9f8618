/*
 * A Unity component that talks to the prize server with WWW requests run as coroutines. Start
 * fetches the prize list into PrizeList. GetPrizeTower and GetPrizeCoin post the same form with a
 * different type. The reply is reported through OnTowerPrizeClaimed or OnCoinPrizeClaimed as a
 * success flag, an error code, the prize and the last reward. SendScore checks its arguments and
 * then posts a score. Results arrive only through the events and fields, never as return values.
 */
using System.Collections;
using LansaRen.Onyx.Central.Core;
using UnityEngine;
using UnityEngine.Events;

public class LBPrizeConn : MonoBehaviour
{
    #region Data Member

    public string PrizeLink = "http://localhost/dungeon_chef/dc_get_prize.php";
    public string PrizeListLink = "http://localhost/dungeon_chef/dc_prize_list.php";
    public string ScoreLink = "http://localhost/dungeon_chef/dc_post_score.php";

    /// <summary>
    /// Numbered from SUCCESS = 0 in order, to match the error_code the server sends. OTHER is also
    /// used here for request failures.
    /// </summary>
    public enum LBResultError
    {
        SUCCESS = 0,
        ERROR_DATA_EMPTY,
        ERROR_DB_CONNECT,
        ERROR_DB_NOT_EXIST,
        ERROR_ID_NOT_FOUND,
        EVENT_NOT_ENDED,
        ERROR_SESSION_NULL,
        ERROR_FETCH_SESSION,
        SESSION_EXPIRED,
        OTHER
    }

    public PrizeListData PrizeList;
    /// <summary>
    /// Set once the list request ends, whether it succeeded or not. It marks an attempt, not a
    /// valid list.
    /// </summary>
    public bool IsPrizelistLoaded;
    /// <summary>
    /// Sent as the type field. Only this value routes to the tower event; any other type goes to
    /// the coin event.
    /// </summary>
    public static string TowerType = "tower";
    public static string CoinType = "coin";

    #endregion

    #region Event

    /// <summary>
    /// On failure the prize and reward are null. On success the reward is null when the reply has
    /// no LastWin.
    /// </summary>
    public UnityAction<bool, int, PrizeData, EventLastReward> OnTowerPrizeClaimed = delegate { };
    public UnityAction<bool, int, PrizeData, EventLastReward> OnCoinPrizeClaimed = delegate { };

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        GetPrizeList();
    }
    #endregion


    #region Public

    public void GetPrizeTower(string renvetraId, string sessionId)
    {
        StartCoroutine(_GetPrize(TowerType, renvetraId, sessionId));
    }

    public void GetPrizeCoin(string renvetraId, string sessionId)
    {
        StartCoroutine(_GetPrize(CoinType, renvetraId, sessionId));
    }

    IEnumerator _GetPrize(string type, string renvetraId, string sessionId)
    {
        WWWForm form = new WWWForm();
        form.AddField("user_id", renvetraId);
        form.AddField("type", type);
        form.AddField("session_id", sessionId);

        WWW request = new WWW(PrizeLink, form);


        // Waits until the request has finished.
        yield return request;

        if (string.IsNullOrEmpty(request.error))
        {
            // The reply is read into PrizeReply's plain fields and then copied into a PrizeData.
            PrizeData prizeData = JsonUtility.FromJson<PrizeReply>(request.text).ToPrizeData();
            EventLastReward lastReward = null;

            if (prizeData.error_code == (int)LBResultError.SUCCESS)
            {
                if (!string.IsNullOrEmpty(prizeData.LastWin))
                {
                    // LastWin carries a nested JSON string, read into EventLastReward only when it
                    // is not empty.
                    lastReward = JsonUtility.FromJson<EventLastReward>(prizeData.LastWin);
                }

                if (type == TowerType)
                {

                    OnTowerPrizeClaimed.Invoke(true, 0, prizeData, lastReward);

                }
                else
                {

                    OnCoinPrizeClaimed.Invoke(
                         true, 0, prizeData, lastReward);
                }
            }
            else
            {
                if (type == TowerType)
                {
                    // The server's own error code is passed on unchanged.
                    OnTowerPrizeClaimed.Invoke(false, prizeData.error_code, null, null);
                }
                else
                {
                    OnCoinPrizeClaimed.Invoke(false, prizeData.error_code, null, null);
                }
            }
        }
        else
        {
            Debug.Log(request.error);
            if (type == TowerType)
            {
                // A failed request has no server code, so OTHER is reported.
                OnTowerPrizeClaimed.Invoke(false, (int)LBResultError.OTHER, null, null);
            }
            else
            {
                OnCoinPrizeClaimed.Invoke(false, (int)LBResultError.OTHER, null, null);
            }
        }
    }

    public void GetPrizeList()
    {
        StartCoroutine(_GetPrizeList());
    }

    IEnumerator _GetPrizeList()
    {
        WWW request = new WWW(PrizeListLink);

        yield return request;

        if (string.IsNullOrEmpty(request.error))
        {
            // PrizeList is replaced even when the reply carries an error code; the code is only
            // logged.
            PrizeList = JsonUtility.FromJson<PrizeListData>(request.text);

            if (PrizeList.error_code == (int)LBResultError.SUCCESS)
            {
                if (PrizeList.PrizeList != null)
                {
                }
                else
                {
                    Debug.Log("NULL");
                }
            }
            else
            {
                Debug.Log("ERROR FETCH PRIZELIST: " + PrizeList.error_code);
            }
        }
        else
        {
            Debug.Log(request.error);
        }

        IsPrizelistLoaded = true;
    }

    public void SendScore(string leaderboardId, string userId, string periodId, long score)
    {
        // An empty id or a negative score only logs and sends nothing; a score of 0 is sent.
        if (string.IsNullOrEmpty(leaderboardId))
        {
            Debug.Log("Leader board id is empty.");
            return;
        }
        if (string.IsNullOrEmpty(userId))
        {
            Debug.Log("User id is null. Login first to leaderboard at Endless Tower Scene...");
            return;
        }
        if (string.IsNullOrEmpty(periodId))
        {
            Debug.Log("Period id is empty. Login first to leaderboard at Endless Tower Scene...");
            return;
        }
        if (score < 0)
        {
            Debug.Log("Score must be greater than zero.");
            return;
        }

        StartCoroutine(_SendScore(leaderboardId, userId, periodId, score));
    }

    IEnumerator _SendScore(string leaderboardId, string userId, string periodId, long score)
    {
        WWWForm form = new WWWForm();
        form.AddField("leaderboardId", leaderboardId);
        form.AddField("userId", userId);
        form.AddField("periodId", periodId);
        // The long score is sent as its decimal text.
        form.AddField("score", score.ToString());

        WWW request = new WWW(ScoreLink, form);


        yield return request;

        if (string.IsNullOrEmpty(request.error))
        {
            // No event reports the result; a failed request is only logged.
            JSONObject response = new JSONObject(request.text);
            if (response != null)
            {
            }
            else
            {
                Debug.Log("Send Score response null");
            }
        }
        else
        {
            Debug.Log(request.error);
        }
    }

    #endregion
}
