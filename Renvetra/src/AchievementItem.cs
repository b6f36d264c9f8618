/*
 * Fills one achievement row. Awake looks up the Title, Description, Progress and Icon children.
 * SetAchievementItem writes the texts and starts a coroutine that downloads the icon from a URL.
 * OnDestroy releases the downloaded texture. The child lookups are null until Awake runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour {

	private Text _title;
	private Text _description;
	private Text _progress;
	private RawImage _icon;
	private string _iconUrl;
	private Texture2D _iconTexture;

	// Use this for initialization
	void Awake () {
		_title = transform.Find ("Title").GetComponent<Text>();
		_description = transform.Find ("Description").GetComponent<Text> ();
		_progress = transform.Find ("Progress").GetComponent<Text> ();
		_icon = transform.Find ("Icon").GetComponent<RawImage> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetAchievementItem(string title, string description, string progress, string urlImage)
	{
		_title.text = title;
		_description.text = description;
		// The caller passes progress as text, so a value of "75" is shown as "75%".
		_progress.text = progress + "%";
		_iconUrl = urlImage;

		StartCoroutine ("LoadIconUrl");
	}

	protected IEnumerator LoadIconUrl()
	{
		var www = new WWW (_iconUrl);
		yield return www;
		// If the download fails, the icon keeps its prefab texture and nothing is stored for
		// OnDestroy to free.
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
