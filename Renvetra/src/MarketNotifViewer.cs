/*
 * Toggles the market notice badge from MarketNotifController. It listens for item checks and also
 * runs one check once the controller reports it has loaded, so the badge is set even if no check
 * event fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarketNotifViewer : MonoBehaviour {
  public GameObject Notif;

  void Start() {
    MarketNotifController.Instance.OnItemCheck += CheckNotif;
    StartCoroutine(WaitMarketNotif());
  }

  IEnumerator WaitMarketNotif() {
    yield return new WaitUntil(() => MarketNotifController.Instance.IsLoaded);
    CheckNotif();
  }

  void CheckNotif() {
    if (MarketNotifController.Instance.HasNotif()) {
      Notif.SetActive(true);
    } else {
      Notif.SetActive(false);
    }
  }
}
