/*
 * Switches between the endless-tower and coin leaderboards: each Display method sets the title
 * key, refreshes its viewer from the matching OnyxController board, disables its own tab button,
 * enables the other and shows only its own list.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;

public class LeaderboardViewer : MonoBehaviour {

    public GameObject EndlessList;
    public GameObject CoinList;

    public Button EndlessButton;
    public Button CoinButton;

    public LBRankViewer EndlessViewer;
    public LBRankViewer CoinViewer;

    public LocalizeLabel Title;

    public void DisplayEndless() {
        Title.SetKey("LB_ENDLESS_TOWER");

        EndlessViewer.Refresh(OnyxController.Instance.TowerBoard);

        EndlessButton.interactable = false;
        CoinButton.interactable = true;

        EndlessList.SetActive(true);
        CoinList.SetActive(false);
    }

    public void DisplayCoin() {
        Title.SetKey("LB_COIN_COLLECTOR");

        CoinViewer.Refresh(OnyxController.Instance.CoinBoard);

        CoinButton.interactable = false;
        EndlessButton.interactable = true;

        CoinList.SetActive(true);
        EndlessList.SetActive(false);
    }
}
