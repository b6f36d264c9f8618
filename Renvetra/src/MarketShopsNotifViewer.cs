/*
 * Keeps four market badges in step with the notification flags, so each badge is shown just when
 * its flag is set. CheckNotif runs whenever the notification controller raises OnItemCheck. It
 * also runs once after that controller reports loaded, so the badges are right on first display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarketShopsNotifViewer : MonoBehaviour
{
    public GameObject BSNotif;
    public GameObject RecipeNotif;
    public GameObject ShopNotif;
    public GameObject MapNotif;


    void Start()
    {
        // Subscribed before the wait, so checks raised during loading are applied as well.
        MarketNotifController.Instance.OnItemCheck += CheckNotif;
        StartCoroutine(WaitMarketNotif());
    }

    IEnumerator WaitMarketNotif()
    {
        yield return new WaitUntil(() => MarketNotifController.Instance.IsLoaded);
        CheckNotif();
    }

    void CheckNotif()
    {
        if (MarketNotifController.Instance.ItemsNotif.HasNewEquip)
        {
            BSNotif.SetActive(true);
        }
        else
        {
            BSNotif.SetActive(false);
        }

        if (MarketNotifController.Instance.ItemsNotif.HasNewRecipe)
        {
            RecipeNotif.SetActive(true);
        }
        else
        {
            RecipeNotif.SetActive(false);
        }
        

        if (MarketNotifController.Instance.ItemsNotif.HasNewIngredient)
        {
            ShopNotif.SetActive(true);
        }
        else
        {
            ShopNotif.SetActive(false);
        }


        if (MarketNotifController.Instance.ItemsNotif.HasNewMap)
        {
            MapNotif.SetActive(true);
        }
        else
        {
            MapNotif.SetActive(false);
        }
    }
}
