/*
 * Decides when to raise a rating prompt. On Start it skips the prompt if the player already rated
 * or declined. Otherwise it waits a day after the last cancel, then for the tavern UI to close and
 * the main order event to end, before setting status to Showing.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class RateUsController : MonoBehaviour {
	private static RateUsController _instance;

	public static RateUsController Instance
	{
		get { 
			if (_instance == null) {
				Debug.Log ("Rate us controller is null");
			}
			return _instance;
		}
	}

	private WaitingStatus _status;

	public WaitingStatus status
	{
		get { return _status;}
		set { _status = value;}
	}

	void Start () {
		// Assigned in Start, so Instance returns null before this object's Start runs.
		_instance = this;
		status = WaitingStatus.Waiting;

		bool hasRating = (int)LocalStorageRepository.GetInt ("mr_has_rate") == 1;

		if (!hasRating) {
			string lastCancelRate = (string)LocalStorageRepository.GetString ("mr_last_cancel_rate");
			System.DateTime lastRemindRate;
			if (string.IsNullOrEmpty (lastCancelRate)) {
				lastCancelRate = PlayerDataController.Instance.PlayerData.FirstLogin;
				// With no cancel recorded, the prompt first appears at least 48 hours after first
				// login: 24 added here plus the one-day check below.
				lastRemindRate = System.Convert.ToDateTime (lastCancelRate, CultureInfo.InvariantCulture) + new System.TimeSpan (24,0,0);
			} else {
				lastRemindRate = System.Convert.ToDateTime (lastCancelRate, CultureInfo.InvariantCulture);
			}

			var timeBetween = System.DateTime.UtcNow - lastRemindRate;
			if (timeBetween.TotalDays >= 1) {
				StartCoroutine (OpenRateUs ());
			} else {
				status = WaitingStatus.Disable;
			}
		} else {
			status = WaitingStatus.Disable;
		}
	}

	IEnumerator OpenRateUs(){
		yield return new WaitUntil (() => {
			return !TavernUIController.Instance.IsUIOpened;
		});
		yield return new WaitUntil (() => {
			return !MainOrderEventController.Instance.IsEventPlaying;
		});
		status = WaitingStatus.Showing;
	}

	public void NeverRate()
	{
		// never rate
		// mr as prefix key for this app.
		LocalStorageRepository.SetInt ("mr_has_rate", 1);
	}

	public void Rate()
	{
		LocalStorageRepository.SetInt ("mr_has_rate", 1);
		Application.OpenURL ("market://details?id=com.example.app");
	}

	public void CancelRate()
	{
		// Written with the invariant culture so Start can parse it back the same way.
		LocalStorageRepository.SetString ("mr_last_cancel_rate", System.DateTime.UtcNow.ToString (CultureInfo.InvariantCulture));
	}

}
