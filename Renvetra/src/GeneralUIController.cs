using UnityEngine;

/// <summary>
/// Warnings any scene may raise over its own UI, such as the full-inventory warning.
/// </summary>
public class GeneralUIController : MonoBehaviour
{
    private static GeneralUIController _instance;
    public static GeneralUIController Instance
    {
        get { return _instance; }
    }

    public GameObject FullInventoryWarning;

    public bool IsUIOpened
    {
        get { return FullInventoryWarning.activeSelf; }
    }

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

    /// <summary>
    /// The warning's close button passes false.
    /// </summary>
    public void ShowFullInventoryWarning(bool isShown)
    {
        FullInventoryWarning.SetActive(isShown);
    }
}
