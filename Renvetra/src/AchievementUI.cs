/*
 * Builds the achievement list panel. On Start it asks the achievement manager for data and loads
 * it. Once the callback sees a non-null list, it creates one row prefab per achievement under
 * AchievementCollection. The close button leaves hiding to the achievement manager.
 */
using UnityEngine;
using Renvetra.Onyx.Core;
using Renvetra.Onyx.Core.Messages.Responses;
using UnityEngine.UI;
using Renvetra.Onyx.Unity.Object;
using System.Collections.Generic;

public class AchievementUI : MonoBehaviour {

	[Header("Panel AchievementList")]
	public RectTransform AchievementCollection;
	public GameObject PrefabAchievementItem;

	[Header("Buttons")]
	public Button BtnClose;

	// Use this for initialization
	void Start () {

		var achievementData = Renvetra.Onyx.Unity.OnyxManager.Instance.Achievement.GetAchievement();
		achievementData.LoadData ((ServerResponseMessage response) => {
			// Only the list's presence is tested here, not the response code. An empty list
			// creates no rows.
			if(achievementData.Achievements != null)
			{
				SetAchievements(achievementData.Achievements);
			}
		});

		BtnClose.onClick.AddListener(() => CloseUI());
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void CloseUI()
	{
		Renvetra.Onyx.Unity.OnyxManager.Instance.Achievement.HideAchievementUI ();
	}

	public void SetAchievements(List<AchievementObject> achievements)
	{
		foreach (var current in achievements) 
		{
			// Each achievement gets its own instance, so the rows are independent of each other.
			var achievementInstance = Instantiate(PrefabAchievementItem, Vector2.zero, Quaternion.identity);
			achievementInstance.transform.SetParent(AchievementCollection.transform);
			// The scale is reset after reparenting, so each row keeps its prefab size inside the
			// collection.
			achievementInstance.transform.localScale = Vector3.one;

			var item = achievementInstance.GetComponent<AchievementItem> ();
			item.SetAchievementItem (current.Name, current.Description, current.Progress.ToString(), current.ImageUrl);
		}
	}
}
