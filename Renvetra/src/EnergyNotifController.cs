using UnityEngine;

/// <summary>
/// The tavern's energy bubbles: FullNotif while energy is full, EmptyNotif (tapped to refill) while
/// none is left. DisableAll hides both for good, while a tutorial needs the screen.
/// </summary>
public class EnergyNotifController : MonoBehaviour
{
    public GameObject FullNotif;
    public GameObject EmptyNotif;

    private bool _isDisabled;

    private void Update()
    {
        if (_isDisabled || !PlayerDataController.Instance.IsLoaded)
            return;

        PlayerEnergy energy = PlayerDataController.Instance.PlayerEnergy;
        FullNotif.SetActive(!energy.IsNotMax());
        EmptyNotif.SetActive(energy.Energy <= 0);
    }

    public void DisableAll()
    {
        _isDisabled = true;
        FullNotif.SetActive(false);
        EmptyNotif.SetActive(false);
    }
}
