/*
 * Drives the event page's panels from one scene instance. ShowEventPage waits until
 * EventBattleController has cleared LoadLB. It then swaps the loading panel for the page and picks
 * the next-floor or battle panel from the endless tower. It also fills the info, leaderboard and
 * prize viewers, and opens the claim panel and tutorial when due. The Display* methods flip a
 * panel through Toggle and refresh its viewer only when it has just opened.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The event page's panels. Each Display* call toggles its panel, as the buttons that call them
/// expect.
/// </summary>
public class EventPageUIController : MonoBehaviour
{
    /// <summary>
    /// Awake takes this slot even when another page holds it; OnDestroy clears it only while it
    /// still points here, so an older page torn down later leaves a newer one in place.
    /// </summary>
    private static EventPageUIController _instance;
    public static EventPageUIController Instance
    {
        get { return _instance; }
    }

    public GameObject LoadingPanel;
    public GameObject EventPage;

    public GameObject ErrorPanel;
    public ErrorViewer ErrorViewer;

    public GameObject EventResetPanel;

    public GameObject BattlePanel;
    public EventBattleViewer BattleViewer;
    public GameObject NextFloorPanel;
    public NextFloorViewer NextFloorViewer;
    public GameObject ChanceWarningPanel;
    public ChanceWarningViewer ChanceWarningViewer;

    public GameObject ClaimPrizePanel;
    public ClaimPrizeViewer ClaimPrizeViewer;

    public PrizeInfoViewer PrizeInfoViewer;
    public LeaderboardViewer LeaderboardViewer;
    public EventInfoViewer EventInfoViewer;
    public EventTutorialController TutorialController;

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

    /// <summary>
    /// Opens the page once the tower board has loaded: a run in progress shows its next floor,
    /// otherwise the chances to start one.
    /// </summary>
    public void ShowEventPage()
    {
        StartCoroutine(_ShowEventPage());
    }

    private IEnumerator _ShowEventPage()
    {
        // Checked once a frame until LoadLB is null; the loading panel stays up meanwhile.
        yield return new WaitUntil(() => EventBattleController.Instance.LoadLB == null);

        var tower = PlayerDataController.Instance.EndlessTower;
        tower.RefreshChance();

        LoadingPanel.SetActive(false);
        EventPage.SetActive(true);

        // A run counts as in progress only with a floor reached and HP left: floor 3 at 40% shows
        // the next floor, while floor 3 at 0% or floor 0 shows the chances to start again.
        if (tower.Floor > 0 && tower.HPPercentage > 0)
        {
            BattlePanel.SetActive(false);
            NextFloorPanel.SetActive(true);
            NextFloorViewer.SetNextFloor();
        }
        else
        {
            NextFloorPanel.SetActive(false);
            BattlePanel.SetActive(true);
            BattleViewer.SetChance();
        }

        EventInfoViewer.SetEventInfo();
        LeaderboardViewer.DisplayEndless();
        PrizeInfoViewer.Init();

        // HavePrize is asked before GetPrizes runs, so the panel opens only for prizes already
        // held at this point.
        if (LBPrizeController.Instance.HavePrize())
        {
            DisplayClaimPrize();
        }
        LBPrizeController.Instance.GetPrizes();

        // A stored 0, also the default when the key was never written, means the endless tutorial
        // has not been seen.
        if (LocalStorageRepository.GetInt("mr_endless_tutorial", 0) == 0)
        {
            TutorialController.LoadEndlessTowerTutorial();
        }
    }

    public void DisplayError(int errorCode)
    {
        // The error takes the loading panel's place; HideError swaps them back.
        LoadingPanel.SetActive(false);
        ErrorViewer.SetError(errorCode);
        ErrorPanel.SetActive(true);
    }

    public void HideError()
    {
        ErrorPanel.SetActive(false);
        LoadingPanel.SetActive(true);
    }

    public void DisplayEventReset()
    {
        Toggle(EventResetPanel);
    }

    public void DisplayBattlePanel()
    {
        if (Toggle(BattlePanel))
        {
            BattleViewer.SetChance();
        }
    }

    public void DisplayNextFloorPanel()
    {
        if (Toggle(NextFloorPanel))
        {
            NextFloorViewer.SetNextFloor();
        }
    }

    public void DisplayChanceWarningPanel()
    {
        if (Toggle(ChanceWarningPanel))
        {
            ChanceWarningViewer.RefreshDiamond();
        }
    }

    /// <summary>
    /// Opens the claim panel with the prizes held.
    /// </summary>
    public void DisplayClaimPrize()
    {
        ClaimPrizeViewer.Refresh();
        ClaimPrizePanel.SetActive(true);
    }

    public void CloseClaimPrize()
    {
        ClaimPrizePanel.SetActive(false);
    }

    private bool Toggle(GameObject panel)
    {
        // Returns the new state, so true means the panel was just opened and the caller refreshes
        // its viewer; closing an open panel returns false and skips the refresh.
        bool isActive = !panel.activeSelf;
        panel.SetActive(isActive);
        return isActive;
    }
}
