using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The no-energy panel: drink an elixir for one energy, and a hint at the tavern's reward advert
/// while one can be watched.
/// </summary>
public class NoEnergyViewer : MonoBehaviour
{
    public Text EnergyText;
    public Text ElixirText;
    public Button ElixirButton;
    public GameObject AdsHint;
    public TavernAdsController AdsController;

    public void RefreshView()
    {
        PlayerEnergy energy = PlayerDataController.Instance.PlayerEnergy;
        EnergyText.text = energy.Energy + string.Empty;
        ElixirText.text = "x" + energy.Elixir;
        // An elixir drunk at full energy would be lost, so the button waits for room.
        ElixirButton.interactable = energy.Elixir > 0 && energy.IsNotMax();
        CheckAds();
    }

    public void CheckAds()
    {
        AdsHint.SetActive(AdsController.TavernAds.IsAdsAvailable() && MyAds.Instance.IsRewardedReady());
    }

    public void UseElixir()
    {
        PlayerDataController.Instance.PlayerEnergy.UseElixir();
        RefreshView();
    }
}
