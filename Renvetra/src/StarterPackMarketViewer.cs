/*
 * Shows the starter pack menu button while the starter pack viewer reports itself valid, and
 * rechecks this whenever a starter purchase is raised. Opening the pack refreshes the viewer if
 * one was already bought. It then waits for in-app purchasing to initialise before the viewer
 * checks it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarterPackMarketViewer : MonoBehaviour
{

    public StarterPackViewer StarterPackViewer;
    public GameObject StarterPackMenuButton;

    void Start()
    {
        DiamondShop.Instance.IAP.OnStarterBought += HideButton;

        // Falls back to the shared viewer when none was assigned.
        if (!StarterPackViewer)
        {
            StarterPackViewer = PlayerUIController.Instance.StarterPackViewer;
        }
        StarterPackMenuButton.SetActive(StarterPackViewer.Isvalid);
    }

    public void DisplayStarterPack()
    {
        if (StarterPackViewer.HasBoughtOne)
        {
            StarterPackViewer.OnRefreshView();
        }

        StartCoroutine(WaitIAP());
    }

    IEnumerator WaitIAP()
    {
        yield return new WaitUntil(() => DiamondShop.Instance.IAP.IsInit);
        StarterPackViewer.CheckIAP();
    }

    void HideButton(int i)
    {
        StarterPackMenuButton.SetActive(StarterPackViewer.Isvalid);
    }

}
