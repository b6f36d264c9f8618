/*
 * Builds the quest list panel. Start loads quest data from the quest manager and, when the list is
 * present, creates one quest row per quest under ParentEvents. Closing goes through the quest
 * manager, which destroys the panel instance it created.
 */
using UnityEngine;
using Renvetra.Onyx.Core.Messages.Responses;
using UnityEngine.UI;
using System.Collections.Generic;

public class QuestUi : MonoBehaviour {

	[Header("Panel Quest List")]
	public RectTransform ParentEvents;
	public GameObject PrefabQuestItem;

	[Header("Buttons")]
	public Button BtnClose;

	// Use this for initialization
	void Start () {

		var questData = Renvetra.Onyx.Unity.OnyxManager.Instance.Quest.GetQuest();
		questData.LoadData (delegate(ServerResponseMessage response) {
			// A null list creates no rows; the response code is not examined.
			if(questData.Quests != null)
			{
                SetQuests(questData.Quests);
			}
		});

		BtnClose.onClick.AddListener(() => CloseUI());
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void CloseUI()
	{
		Renvetra.Onyx.Unity.OnyxManager.Instance.Quest.HideQuestUI ();
	}

    public void SetQuests(List<Assets.Scripts.Renvetra.Onyx.Object.QuestObject> quests)
	{
        foreach (var current in quests)
		{
            var questInstance = Instantiate(PrefabQuestItem, Vector2.zero, Quaternion.identity);
            questInstance.transform.SetParent(ParentEvents.transform);
            questInstance.transform.localScale = Vector3.one;

            var item = questInstance.GetComponent<QuestItem>();
            // Each row gets an empty title. The description, end date text and icon URL fill the
            // rest, and the required events are copied into an array for the row.
            item.SetQuestItem(string.Empty, current.Desc, current.EndDate.ToString(), current.IconUrl, (current.RequiredEvents).ToArray());
		}
	}
}
