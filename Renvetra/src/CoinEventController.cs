/*
 * Keeps a coin total for the current leaderboard period, stores it locally under
 * "mr_player_income" and reports it to two score services. Awake wires the OnCoinEarned delegate
 * to OnMoneyAdded, which adds each positive amount earned by an authenticated player, then saves
 * and sends the total. _lastSavedCoin tracks the last total the coin board settled, so a pause or
 * quit resends only when it differs from _coin. At start, an authenticated player triggers a
 * period check that zeroes the total when the board's period id changes, then loads the first page
 * and shows the event page.
 */
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using System.Collections;
 
public class CoinEventController : MonoBehaviour {

    private const string _coinEventPrefix = "[Coint Event]: ";

    private static CoinEventController _instance;
    /// <summary>
    /// Returns the instance set in Awake; while none is set it logs a warning and still returns
    /// null, so callers must handle null.
    /// </summary>
    public static CoinEventController Instance {
        get {
            if (!_instance) {
                Debug.LogWarning("Coin event controller is null!");
            }
            return _instance;
        }
    }
    
    /// <summary>
    /// Starts with an empty delegate so invoking it needs no null check; Awake adds OnMoneyAdded as
    /// a listener.
    /// </summary>
    public UnityAction<ObscuredInt> OnCoinEarned = delegate { };
    private ObscuredInt _coin;
    /// <summary>
    /// Total last settled by the coin board's SendScore callback; a mismatch with _coin means a
    /// pending send for pause or quit.
    /// </summary>
    private ObscuredInt _lastSavedCoin;

    private void Awake() {
        // Each Awake overwrites the static reference, so the most recently awoken instance is the
        // one returned.
        _instance = this;
        // Restores the stored total, passing 0 as the fallback value.
        _coin = LocalStorageRepository.GetInt("mr_player_income", 0);

        OnCoinEarned += OnMoneyAdded;
        // Kept across scene loads so the total and the OnCoinEarned listener persist between
        // scenes.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start () {
        if (OnyxController.Instance.IsAuthenticated()) {
            CheckPeriod();
        }
    }

    private void OnApplicationQuit() {
        OnCoinEarned -= OnMoneyAdded;

        // Sends only when the total changed since the last settled send, to both the prize
        // connection and the coin board.
        if (_coin != _lastSavedCoin) {
            Debug.Log("[Coint Event]: Save latest coin status...");
            LBPrizeController.Instance.PrizeConn.SendScore(LBPrizeController.Instance.CoinLBId, OnyxController.Instance.Onyx.User.Profile.UserId, OnyxController.Instance.CoinBoard.PeriodId, _coin);
            SendScore();
        }
        Debug.Log("[Coint Event]: This session coin: " + _coin);
    }

    private void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            if (_coin != _lastSavedCoin) {
                Debug.Log("[Coint Event]: Save latest coin status...");
                LBPrizeController.Instance.PrizeConn.SendScore(LBPrizeController.Instance.CoinLBId, OnyxController.Instance.Onyx.User.Profile.UserId, OnyxController.Instance.CoinBoard.PeriodId, _coin);
                SendScore();
            }
        }
    }

    public void CheckPeriod() {
        // The coroutine is started by name, so this string must match the method name exactly.
        StartCoroutine("_CheckCoinPeriod");
    }

    public IEnumerator _CheckCoinPeriod() {

        bool isDataLoaded = false;
        bool isPageLoaded = false;

        // isDataLoaded is set whether or not the load succeeds, so a failed load still lets the
        // coroutine continue.
        OnyxController.Instance.CoinBoard.LoadData((response) => {
            if (response.IsSuccess) {
                if (PlayerDataController.Instance.EndlessTower.CoinPeriodId != OnyxController.Instance.CoinBoard.PeriodId) {
                    // The reset notice is skipped on the first period, when no period id is stored
                    // yet, when the panel is already open, and away from the event page.
                    if (!string.IsNullOrEmpty(PlayerDataController.Instance.EndlessTower.CoinPeriodId) && EventPageUIController.Instance != null && !EventPageUIController.Instance.EventResetPanel.activeSelf) {
                        EventPageUIController.Instance.DisplayEventReset();
                    }

                    // The counter is zeroed before the new period id is stored, so the next check
                    // finds matching ids and leaves the total alone.
                    ResetCoinCounter();
                    PlayerDataController.Instance.EndlessTower.UpdatePeriod(OnyxController.Instance.CoinBoard.PeriodId, true);
                }
            }
            isDataLoaded = true;
        });

        yield return new WaitUntil(() => { return isDataLoaded; });

        // The page response is ignored; only its completion releases the wait below.
        OnyxController.Instance.CoinBoard.LoadPage(0, delegate (ServerResponseMessage response) {
            isPageLoaded = true;
        });

        yield return new WaitUntil(() => { return isPageLoaded;});

        if (EventPageUIController.Instance != null) {
            EventPageUIController.Instance.ShowEventPage();
        }
    }
    
    private void OnMoneyAdded(ObscuredInt value) {
        // Zero or negative amounts are ignored, and amounts earned before login are dropped rather
        // than stored.
        if (value <= 0) {
            return;
        }
        if (!OnyxController.Instance.IsAuthenticated()) {
            Debug.Log("[Coint Event]: Player haven't logged in...");
            return;
        }

        // For example, a total of 40 plus 15 becomes 55, which is saved locally and sent as the
        // absolute score, not the 15 increment.
        _coin += value;
        LocalStorageRepository.SetInt("mr_player_income", _coin);
        LBPrizeController.Instance.PrizeConn.SendScore(LBPrizeController.Instance.CoinLBId, OnyxController.Instance.Onyx.User.Profile.UserId, OnyxController.Instance.CoinBoard.PeriodId, _coin);
        SendScore();
        Debug.Log(_coinEventPrefix + _coin + " has been added to this session");
    }

    private void SendScore() {
         // The callback decides whether the current total counts as settled.
         OnyxController.Instance.CoinBoard.SendScore(_coin, delegate (ServerResponseMessage response) {

            if(response.ErrorCode != ResponseCode.NO_ERROR || !response.IsSuccess){
                Debug.Log("ERROR SENDING SCORE: " + response.ErrorCode);
                // On connection errors or code 9999, _lastSavedCoin is left unchanged so the next
                // pause or quit sends again; any other error, like success, marks the total as
                // settled.
                if (response.ErrorCode == ResponseCode.CONNECTION_ISSUE || response.ErrorCode == 9999 || response.ErrorCode == ResponseCode.CONNECTION_ISSUE_DECODE_FAIL) {
                }
                else {
                    _lastSavedCoin = _coin;
                }                
            }
            else {
                _lastSavedCoin = _coin;
            }
        });
    }

    /// <summary>
    /// Zeroing both values keeps a pause or quit from resending the old total.
    /// </summary>
    private void ResetCoinCounter() {
        _coin = 0;
        _lastSavedCoin = 0;

        LocalStorageRepository.SetInt("mr_player_income", _coin);
    }
}
