using System.Collections;
using UnityEngine;

/// <summary>
/// The tavern's hunter. A tap on him shows, in turn of need: the no-map warning, the map list, his
/// catch once a checkpoint has passed, or where he is hunting.
/// </summary>
public class HunterController : MonoBehaviour
{
    private static HunterController _instance;
    public static HunterController Instance
    {
        get { return _instance; }
    }

    public Hunter MyHunter;
    public TavernObject HunterObject;
    public HunterSelectionViewer SelectionViewer;
    public HunterWaitingViewer WaitingViewer;
    public HunterWarningViewer WarningViewer;
    public HunterGiftViewer GiftViewer;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Debug.Log("Instance already exist, destroying object");
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Start()
    {
        StartCoroutine(WaitPlayerData());
    }

    private IEnumerator WaitPlayerData()
    {
        yield return new WaitUntil(() => PlayerDataController.Instance.IsLoaded);
        MyHunter = new Hunter();
        MyHunter.Init();
        HunterObject.OnObjectClicked += CheckHunter;
    }

    public void CheckHunter()
    {
        if (LocalStorageRepository.GetInt("mr_hunter_tutorial", 0) != 1)
        {
            TavernUIController.Instance.TutorialController.LoadHunterTutorial();
        }

        if (MyHunter.Maps.Count == 0)
        {
            WarningViewer.SetWarning();
            TavernUIController.Instance.DisplayHunterWarning();
        }
        else if (MyHunter.CurrentMapId == -1)
        {
            SelectionViewer.RefreshView();
            TavernUIController.Instance.DisplayHunterSelection();
        }
        else
        {
            Ingredient meat = null;
            if (MyHunter.IsCatchReady())
            {
                PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.HunterCheck, 1);
                meat = MyHunter.CheckCatch();
            }

            if (meat != null)
            {
                // Shown first: the viewer animates its icons from a coroutine.
                TavernUIController.Instance.DisplayHunterGift();
                GiftViewer.SetHunterGift(meat);
            }
            else
            {
                WaitingViewer.SetMap(MyHunter.CurrentMapId);
                TavernUIController.Instance.DisplayHunterWaiting();
            }
        }
    }

    /// <summary>
    /// The waiting panel's button: leaves it for the map list to send the hunter elsewhere.
    /// </summary>
    public void ChangeMap()
    {
        TavernUIController.Instance.DisplayHunterWaiting();
        SelectionViewer.RefreshView();
        TavernUIController.Instance.DisplayHunterSelection();
    }
}
