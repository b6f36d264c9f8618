/*
 * Runs the Facebook login offer, made of a description pop-up asking the player to log in, a
 * reward pop-up shown after login, and a dimming screen behind them. Start subscribes to the
 * Facebook controller's login event. It then uses stored flags and the player's first-login time
 * to set the shared status to Showing or Disable. A successful login grants the premium reward,
 * swaps the description for the reward pop-up, and replaces the Login button with the Like button.
 * OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Globalization;

// Facebook Login.
public class FBLoginViewer : MonoBehaviour
{
  [Header("UI")]
  public GameObject blackScreen;
  public GameObject DescPopUp;
  public GameObject RewardPopUp;
  /// <summary>
  /// Static, so every instance shares it; each Start resets it to Waiting before choosing Showing
  /// or Disable.
  /// </summary>
  public static WaitingStatus status;

  [Header("Button")]
  public Button LoginButton;
  public Button LikeButton;

  public bool IsOpened
  {
    get;
    private set;
  }

  private const int _totalItem = 3;

  private bool _hasLoggedIn;
  private OnyxController _onyxController;

  private void Start()
  {
    _onyxController = OnyxController.Instance;
    status = WaitingStatus.Waiting;
    GooglePlayGames.OurUtils.PlayGamesHelperObject.CreateObject();
    _hasLoggedIn = FBController.Instance.IsLoggedIn();
    // Only one of the Like and Login buttons is visible, chosen by the login state read just
    // above.
    DisplayLikeButton(_hasLoggedIn);
    FBController.Instance.OnFBLoggedIn += OnFBLoginSuccess;

    // The stored flags default to first-time-play 1 and Facebook-login 0 when missing, so a fresh
    // install goes through the first-login date check.
    bool firstTimePlay = LocalStorageRepository.GetInt("mr_first_time_play", 1) == 1;

    if (!firstTimePlay)
    {
      status = WaitingStatus.Disable;
    }
    else
    {
      bool hasLogin = LocalStorageRepository.GetInt("mr_fb_login", 0) == 1;
      if (!hasLogin)
      {
        string firstLogin = PlayerDataController.Instance.PlayerData.FirstLogin;
        Debug.Log("[FIRST LOGIN]: " + firstLogin);
        // FirstLogin is written and parsed with the invariant culture. A string it cannot parse
        // throws FormatException.
        System.DateTime result = System.Convert.ToDateTime(firstLogin, CultureInfo.InvariantCulture);
        System.TimeSpan diff = System.DateTime.UtcNow - result;
        Debug.Log("[Login FB checker]: \nFirst Login: " + result.ToLongDateString()
        + "\n total days: " + diff.TotalDays);
        // Showing needs at least a full day since the first login: 23 hours gives TotalDays 0.96
        // and Disable, while 24 hours gives 1.0 and Showing. Clearing the first-time flag then
        // sends every later Start straight to Disable.
        if (diff.TotalDays >= 1)
        {
          status = WaitingStatus.Showing;
          LocalStorageRepository.SetInt("mr_first_time_play", 0);
        }
        else
        {
          status = WaitingStatus.Disable;
        }
      }
      else
      {
        status = WaitingStatus.Disable;
      }
    }
  }

  public void DisplayFBLoginView(bool active)
  {
    if (active)
    {
      DescPopUp.gameObject.SetActive(active);
    }
    else
    {
      // Closing hides the reward pop-up if it is open, and otherwise the description pop-up, so
      // one call closes at most one of them.
      if (RewardPopUp.activeSelf)
      {
        RewardPopUp.SetActive(active);
      }
      else if (DescPopUp.activeSelf)
      {
        DescPopUp.SetActive(active);
      }
    }

    IsOpened = (DescPopUp.activeSelf || RewardPopUp.activeSelf);
    blackScreen.SetActive(IsOpened);
  }

  private void DisplayLikeButton(bool active)
  {
    LikeButton.gameObject.SetActive(active);
    LoginButton.gameObject.SetActive(!active);
  }

  public void OnCancelLoginClicked()
  {
    DisplayFBLoginView(false);
  }

  public void OnContinueLoginClicked()
  {
    if (FBController.Instance)
    {
      FBController.Instance.LoginFB();
    }
    else
    {
      Debug.LogWarning("Facebook Controller is null!");
    }
  }

  public void OnAcceptLoginReward()
  {
    DisplayFBLoginView(false);
  }

  private void OnDestroy()
  {
    if (FBController.Instance)
    {
      FBController.Instance.OnFBLoggedIn -= OnFBLoginSuccess;
    }
  }

  public void OnFBLoginSuccess()
  {
    PlayerDataController.Instance.PlayerData.AddPremiumByLoginReward();

    if (PlayerUIController.Instance.SettingPanel.activeSelf)
    {
      PlayerUIController.Instance.DisplaySetting();
    }

    RewardPopUp.SetActive(true);
    DescPopUp.SetActive(false);
    DisplayLikeButton(true);
  }
}
