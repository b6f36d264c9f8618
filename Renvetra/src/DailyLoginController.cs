/*
 * A Unity component that builds the DailyLogin state and checks it once, at Start. The first
 * instance becomes the singleton, and later ones remove themselves. The check runs only after both
 * stored tutorial flags equal 1. A granted prize starts a coroutine that queues the daily login
 * popup.
 */
using System.Collections;
using UnityEngine;

public class DailyLoginController : MonoBehaviour
{
    #region Singleton

    private static DailyLoginController _instance;

    public static DailyLoginController Instance
    {
        get { return _instance; }
    }

    #endregion

    #region DataMember

    public DailyLogin DailyLogin;

    /// <summary>
    /// Stays Waiting until the check finds no new day, the popup is queued, or this is a duplicate
    /// instance.
    /// </summary>
    public WaitingStatus status;

    private bool _isInit = false;

    #endregion

    #region Public

    public bool IsInit
    {
        get { return _isInit; }
    }

    #endregion

    #region MonoBehaviour

    void Start()
    {
        status = WaitingStatus.Waiting;
        if (_instance == null)
        {
            _instance = this;
            bool ready = LocalStorageRepository.GetInt("mr_first_weapon", 0) == 1;

            if (ready)
            {
                ready = LocalStorageRepository.GetInt("mr_kitchen_tutorial", 0) == 1;
            }
            // Without both flags, DailyLogin stays unset, IsInit stays false and status stays
            // Waiting.
            if (ready)
            {
                DailyLogin = new DailyLogin();
                DailyLogin.Init();
                // Subscribed before CheckLogin, because CheckLogin raises OnLoginChecked during
                // the same call.
                DailyLogin.OnLoginChecked += ShowLogin;
                DailyLogin.CheckLogin();

                _isInit = true;
            }
        }
        else
        {
            status = WaitingStatus.Disable;
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
            // DailyLogin exists only after initialization, so the handler is removed only then.
            if (_isInit)
            {
                DailyLogin.OnLoginChecked -= ShowLogin;
            }
        }
    }

    #endregion

    #region Public

    public void ShowLogin()
    {
        StartCoroutine(WaitEvent());
    }

    IEnumerator WaitEvent()
    {
        yield return new WaitForSeconds(0.5f);
        // The popup waits half a second and then until no main order event is playing, so it does
        // not appear during one.
        yield return new WaitUntil(() => !MainOrderEventController.Instance.IsEventPlaying);
        PopUpQueue.Instance.ShowPopUp(PopUpType.DailyLogin);
        status = WaitingStatus.Disable;
    }

    public int GetDayRemaining()
    {
        return DailyLogin.GetDaysLeft();
    }

    #endregion
}
