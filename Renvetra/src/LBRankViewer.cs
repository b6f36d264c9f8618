/*
 * Fills a fixed set of row widgets from a leaderboard's first page and shows the player's own row
 * separately when no filled row is theirs. Refresh checks the page and starts LoadLB, which fills
 * rows one at a time, waiting for each profile load before the next.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity.Object;
using System.Collections.Generic;

public class LBRankViewer : MonoBehaviour {

    public LBRankItem[] Items;
    public LBRankItem PlayerData;

    public void Refresh(LeaderboardObject leaderboard) {

        List<LeaderboardPage> pageList = leaderboard.Pages;
        
        // A null board page list, an empty list or a null first page leaves the current widgets
        // untouched.
        if (pageList == null || pageList.Count <= 0 || pageList[0] == null) {
            Debug.Log("Leader board page empty");
            return;
        }

        List<LeaderboardRow> rowList = pageList[0].Rows;

        StartCoroutine(LoadLB(rowList, leaderboard));
    }

    private IEnumerator LoadLB(List<LeaderboardRow> rowList, LeaderboardObject leaderboard) {
        // Set when any filled row's Number equals YourRank, whatever the length of Items.
        bool isTop4 = false;
        bool isLoaded = false;

        for (int i = 0; i < Items.Length; i++) {
            if (i < rowList.Count) {
                isLoaded = false;
                Items[i].gameObject.SetActive(true);
                // The shown rank is the row's position plus one, not its Number.
                Items[i].Rank.text = (i + 1).ToString() + "";
                Items[i].Score.text = rowList[i].Score + "";

                if (leaderboard.YourRank == rowList[i].Number) {
                    Items[i].PlayerHighlight.SetActive(true);
                    isTop4 = true;

                }
                else {
                    Items[i].PlayerHighlight.SetActive(false);
                }

                // An empty first name shows "New Player"; a failed profile load clears the name.
                rowList[i].Profile.LoadData((ServerResponseMessage response) => {
                    if (response.IsSuccess) {
                        Items[i].Name.text = (!string.IsNullOrEmpty(rowList[i].Profile.FirstName)) ? rowList[i].Profile.FirstName : "New Player";
                    }
                    else {
                        Items[i].Name.text = string.Empty;
                    }
                    isLoaded = true;
                });

                // Waiting here keeps i unchanged until the callback has used it, so profiles load
                // strictly one after another.
                yield return new WaitUntil(() => isLoaded);
            }
            else {
                Items[i].gameObject.SetActive(false);
            }
        }

        if (!isTop4) {
            // A YourRank of 0 or below counts as unranked and hides the player row.
            if (leaderboard.YourRank > 0) {
                PlayerData.gameObject.SetActive(true);
                PlayerData.Rank.text = leaderboard.YourRank + "";
                PlayerData.Name.text = OnyxController.Instance.Onyx.User.Profile.FirstName;
                PlayerData.Score.text = leaderboard.YourScore + "";
            }
            else {
                PlayerData.gameObject.SetActive(false);
            }
        }
        else {
            PlayerData.gameObject.SetActive(false);
        }
    }
}
