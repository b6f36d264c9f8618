using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that starts the game from the boot scene: once the game data and the
/// player save are loaded and the version check lets the game go on, it opens the intro comic on
/// the first run and the tavern after that. SceneName is the scene on screen.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    private static SceneLoader _instance;
    public static SceneLoader Instance
    {
        get { return _instance; }
    }

    public VersionManager Version;
    public GameObject ForceUpdatePanel;
    public GameObject UpdatePanel;

    public string SceneName
    {
        get { return SceneManager.GetActiveScene().name; }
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

    void Start()
    {
        StartCoroutine(LoadFirstScene());
    }

    IEnumerator LoadFirstScene()
    {
        yield return new WaitUntil(() => PlayerDataController.Instance.IsLoaded);

        Version.OnVersionChecked += OnVersionChecked;
        yield return StartCoroutine(Version.CheckVersion());
        Version.OnVersionChecked -= OnVersionChecked;

        // A forced update has no way to close, so the game goes no further; the optional one waits
        // for the player's answer.
        yield return new WaitWhile(() => ForceUpdatePanel.activeSelf || UpdatePanel.activeSelf);

        if (LocalStorageRepository.GetInt("mr_tutorial_first", 0) == 1)
        {
            SceneController.Instance.MoveToMain();
        }
        else
        {
            SceneManager.LoadScene("Comic");
        }
    }

    void OnVersionChecked(bool isSuccess, VersionManager.VersionErrorType error)
    {
        if (error == VersionManager.VersionErrorType.NeedUpdate)
        {
            ForceUpdatePanel.SetActive(true);
        }
        else if (error == VersionManager.VersionErrorType.NewUpdate)
        {
            UpdatePanel.SetActive(true);
        }
    }

    public void OpenStore()
    {
        Application.OpenURL(Version.AndroidStoreLink);
    }

    public void SkipUpdate()
    {
        UpdatePanel.SetActive(false);
    }
}
