/*
 * Fills one quest row. Awake looks up the Title, Description, Date and Icon children. SetQuestItem
 * writes the texts and adds one text prefab per required event under ParentEvents, showing that
 * event's count. It then starts a coroutine that downloads the icon. OnDestroy releases the
 * downloaded texture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class QuestItem : MonoBehaviour {

	public GameObject PrefabTextEvent;
	public Transform ParentEvents;

	private Text _title;
	private Text _description;
	private Text _date;
	private RawImage _icon;
	private string _iconUrl;
	private Texture2D _iconTexture;

	// Use this for initialization
	void Awake () {
		_title = transform.FindChild ("Title").GetComponent<Text>();
		_description = transform.FindChild ("Description").GetComponent<Text> ();
		_date = transform.FindChild ("Date").GetComponent<Text> ();
		_icon = transform.FindChild ("Icon").GetComponent<RawImage> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetQuestItem(string title, string description, string date, string urlImage, Assets.Scripts.Renvetra.Onyx.Object.ReqEventObject[] events)
	{
		_title.text = title;
		_description.text = description;
		_date.text = date;
		_iconUrl = urlImage;

		// Event lines are appended, so calling this twice on one row keeps the earlier lines as
		// well.
		foreach (var current in events) {
			var eventsInstance = Instantiate (PrefabTextEvent, Vector2.zero, Quaternion.identity);
			eventsInstance.transform.SetParent (ParentEvents);
			eventsInstance.transform.localScale = Vector3.one;

			var eventText = eventsInstance.GetComponent<Text> ();
			// Only the count is shown: a requirement of 5 appears as "5", with no event name.
			eventText.text = current.EventCount.ToString();
		}
		
		StartCoroutine ("LoadIconUrl");
	}

	protected IEnumerator LoadIconUrl()
	{
		var www = new WWW (_iconUrl);
		yield return www;
		// If the download fails, the icon is left unchanged and no texture is kept for OnDestroy.
		if (www.error == null) 
		{
			_icon.texture = _iconTexture = www.texture;
		}
		www.Dispose ();
	}

	void OnDestroy () {
		// The downloaded icon is this row's own texture.
		if (_iconTexture != null) {
			Destroy (_iconTexture);
		}
	}
}
