using System.Collections;
using UnityEngine;

/// <summary>
/// The hunter's maps as the market's cartographer sees them: loaded from the player's save once the
/// game and player data are ready.
/// </summary>
public class HunterMarketController : MonoBehaviour
{
    private static HunterMarketController _instance;
    public static HunterMarketController Instance
    {
        get { return _instance; }
    }

    public Hunter MyHunter;

    private bool _isLoaded;
    public bool IsLoaded
    {
        get { return _isLoaded; }
    }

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

    IEnumerator Start()
    {
        yield return new WaitUntil(() => GameDataInitiator.Instance.IsLoaded && PlayerDataController.Instance.IsLoaded);

        MyHunter = new Hunter();
        MyHunter.Init();
        _isLoaded = true;
    }
}
