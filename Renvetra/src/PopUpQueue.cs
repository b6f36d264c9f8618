using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the scene's popups one at a time: PopUps holds the panel of each PopUpType, and a popup
/// asked for while another is open waits until that one is closed.
/// </summary>
public class PopUpQueue : MonoBehaviour
{
    private static PopUpQueue _instance;
    public static PopUpQueue Instance
    {
        get { return _instance; }
    }

    public GameObject[] PopUps;

    private Queue<GameObject> _queue = new Queue<GameObject>();
    private GameObject _current;
    private bool _hasInitialized;

    public bool hasInitialized
    {
        get { return _hasInitialized; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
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
        _hasInitialized = true;
    }

    void Update()
    {
        if (_current != null && _current.activeSelf) return;

        _current = null;
        if (_queue.Count > 0)
        {
            _current = _queue.Dequeue();
            _current.SetActive(true);
        }
    }

    public void ShowPopUp(PopUpType type)
    {
        _queue.Enqueue(PopUps[(int)type]);
    }

    public void EnqueuePopUp(int type)
    {
        ShowPopUp((PopUpType)type);
    }
}
