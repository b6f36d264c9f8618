/*
 * Shows a paged leaderboard and fetches more pages as the user scrolls. Start creates leaderboard
 * data for id "0", loads it, and then fetches page 0 through SetLeaderboard. Update asks for the
 * next page once the scrollbar value drops below 0.1. In its page callback, SetLeaderboard fills
 * the three top slots from page 0 and instantiates a row prefab for every other entry. The
 * isLoading and isNoMorePage flags gate further requests.
 */
using UnityEngine;
using Renvetra.Onyx.Core;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity.Object;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LeaderboardUI : MonoBehaviour {

	public Text MyScore;
	public Text MyRank;
	public LeaderboardItem[] LBTop3;
	public RectTransform ParentLBItem;
	public GameObject PrefabLBItem;
	public Scrollbar MyScrollBar;

	/// <summary>
	/// Index of the page most recently requested. It starts at 0 and Update increments it before
	/// each later fetch.
	/// </summary>
	private int page;
	private LeaderboardObject _lbData;
	bool isLoading;
	bool isNoMorePage;

	[Header("Buttons")]
	public Button BtnClose;

	// Use this for initialization
    void Start ()
    {
		page = 0;
		_lbData = Renvetra.Onyx.Unity.OnyxManager.Instance.Leaderboard.CreateLeaderboard("0");

		// Starts true, so Update requests nothing until the first page's callback has run.
		isLoading = true;
		isNoMorePage = false;

		_lbData.LoadData((ServerResponseMessage response) => {


			SetLeaderboard(_lbData.Pages);

		});

		BtnClose.onClick.AddListener(() => CloseUI());
	}
	
	// Update is called once per frame
	void Update () {
		// All four conditions must hold: scrollbar under 0.1, page below the current page count,
		// no request in flight, and no empty page seen yet. isLoading is set before the request so
		// that later frames skip it.
		if(MyScrollBar.value < 0.1f && page < _lbData.Pages.Count && !isLoading && !isNoMorePage)
		{
			isLoading = true;
			page++;
			SetLeaderboard(_lbData.Pages);		
		}
	}

	public void CloseUI()
	{
		Destroy(gameObject);
	}

	public void SetLeaderboard(List<LeaderboardPage> leaderboards)
	{
		var counter = 0;

		Debug.Log("PAGE : " + leaderboards.Count);
		_lbData.LoadPage(page, (ServerResponseMessage response) => {

			Debug.Log("Row : " + (leaderboards[page].Rows != null ? leaderboards[page].Rows.Count : 0));
			if(leaderboards[page].Rows.Count > 0)
			{				
				foreach (var current in leaderboards[page].Rows) 
				{
					// On page 0, rows with counter 0 to 2 go to the fixed top-three slots. The
					// fourth row and every row of later pages become list items.
					if(counter < 3 && page == 0)
					{
						LBTop3[counter].SetLeaderboardItem(current.Number.ToString(), current.Profile.FirstName, current.Score.ToString(), string.Empty);
					}
					else
					{
						var lbItemInstance = Instantiate(PrefabLBItem,  Vector2.zero, Quaternion.identity);
						lbItemInstance.transform.SetParent(ParentLBItem.transform);
						lbItemInstance.transform.localScale = Vector3.one;
						
						var item = lbItemInstance.GetComponent<LeaderboardItem> ();
						item.SetLeaderboardItem (current.Number.ToString(), current.Profile.FirstName, current.Score.ToString(), string.Empty);
					}
					counter++;
				}
			}
			else
			{
				// A page with zero rows stops all further paging.
				isNoMorePage = true;
			}

			MyScore.text = "Your Score : " + _lbData.YourScore;
			MyRank.text = "Your Rank : " + _lbData.YourRank;
			// The flag is cleared only here, after the page has arrived, so Update cannot request
			// another page mid-load.
			isLoading = false;

		});
	}
}
