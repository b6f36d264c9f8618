using System.Collections;
using Renvetra.Onyx.Core.Messages.Responses;
using UnityEngine;

/// <summary>
/// Event page start: checks the Onyx sign-in, then the Endless Tower period and board; the coin
/// event's check that follows opens the page.
/// </summary>
public class EventBattleController : MonoBehaviour
{
    public const int ERROR_NOT_AUTHENTICATED = 9100;
    public const int ERROR_NO_INTERNET = -1;

    private static EventBattleController _instance;
    public static EventBattleController Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The tower board load in progress; null once it has ended.
    /// </summary>
    public Coroutine LoadLB;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Start()
    {
        CheckAuthentication();
    }

    /// <summary>
    /// Signed out, the error panel offers a retry; signed in, both event periods are checked.
    /// </summary>
    public void CheckAuthentication()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EventPageUIController.Instance.DisplayError(ERROR_NO_INTERNET);
        }
        else if (!OnyxController.Instance.IsAuthenticated())
        {
            EventPageUIController.Instance.DisplayError(ERROR_NOT_AUTHENTICATED);
        }
        else
        {
            EventPageUIController.Instance.HideError();
            CheckPeriod();
            CoinEventController.Instance.CheckPeriod();
        }
    }

    public void CheckPeriod()
    {
        if (LoadLB == null)
        {
            LoadLB = StartCoroutine(_CheckTowerPeriod());
        }
    }

    /// <summary>
    /// A new tower period resets the run (and shows the reset notice unless this is the first
    /// period seen); then the first page of the board is loaded.
    /// </summary>
    private IEnumerator _CheckTowerPeriod()
    {
        bool isDone = false;
        var board = OnyxController.Instance.TowerBoard;

        board.LoadData((ServerResponseMessage response) => {
            var tower = PlayerDataController.Instance.EndlessTower;
            if (response.IsSuccess && tower.TowerPeriodId != board.PeriodId)
            {
                if (!string.IsNullOrEmpty(tower.TowerPeriodId) && !EventPageUIController.Instance.EventResetPanel.activeSelf)
                {
                    EventPageUIController.Instance.DisplayEventReset();
                }
                tower.UpdatePeriod(board.PeriodId, false);
            }
            isDone = true;
        });
        yield return new WaitUntil(() => isDone);

        isDone = false;
        board.LoadPage(0, (ServerResponseMessage response) => {
            isDone = true;
        });
        yield return new WaitUntil(() => isDone);

        LoadLB = null;
    }
}
