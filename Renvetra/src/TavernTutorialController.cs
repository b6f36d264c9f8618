/*
 * Decides, once order data has loaded, which tavern tutorial to show, and spawns tutorial prefabs
 * on demand under one parent. Start waits for OrderController to finish loading. It then shows the
 * first-weapon tutorial, either at once or after the main order event ends, or the kitchen
 * tutorial if its stored flags are unset. Each Load method spawns a prefab from Resources, keeps
 * its component and opens it after a 0.1 second delay. The fairy, ads, gnome, elixir and hunter
 * loaders are public and are not called within this class. IsUIOpened reports whether any loaded
 * tutorial, or the pending first-weapon flow, is holding the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TavernTutorialController : MonoBehaviour
{
    public GameObject TutorialParent;
    public EnergyNotifController EnergyNotif;

    /// <summary>
    /// True when any loaded tutorial reports an open UI; tutorials never loaded are null and
    /// skipped. Otherwise it falls back to _isUIOpened, which becomes true while the first-weapon
    /// tutorial is pending. The first-weapon and kitchen tutorials' flags start true, so once
    /// loaded they report open.
    /// </summary>
    public bool IsUIOpened
    {
        get
        {
            if (FirstWeaponTutorial != null && FirstWeaponTutorial.IsUIOpened)
            {
                return true;
            }

            if (FairyTutorial != null && FairyTutorial.IsUIOpened)
            {
                return true;
            }

            if (AdsTutorial != null && AdsTutorial.IsUIOpened)
            {
                return true;
            }

            if (GnomeTutorial != null && GnomeTutorial.IsUIOpened)
            {
                return true;
            }

            if (ElixirTutorial != null && ElixirTutorial.IsUIOpened)
            {
                return true;
            }

            if (KitchenTutorial != null && KitchenTutorial.IsUIOpened)
            {
                return true;
            }
            
            if (HunterTutorial != null && HunterTutorial.IsUIOpened)
            {
                return true;
            }

            return _isUIOpened;
        }
    }
    public FirstWeaponTutorial FirstWeaponTutorial;
    public KitchenTutorial KitchenTutorial;

    public FairyTutorial FairyTutorial;
    public FairyTutorial AdsTutorial;
    public FairyTutorial GnomeTutorial;
    public FairyTutorial ElixirTutorial;
    public FairyTutorial HunterTutorial;

    private bool _isUIOpened;
    private bool _isEventAssigned;

    private void Start()
    {
        StartCoroutine(WaitInit());
    }

    private IEnumerator WaitInit()
    {
        // Checked once per frame; the flag checks and the MyRestaurant read below run only after
        // IsLoaded turns true.
        yield return new WaitUntil(() =>
        {
            return OrderController.Instance.IsLoaded;
        });

        bool hasFirstWeapon = LocalStorageRepository.GetInt("mr_first_weapon", 0) == 1;

        if (!hasFirstWeapon)
        {
            _isUIOpened = true;

            // If the main order event has not been triggered yet, the first-weapon tutorial waits
            // for OnEventFinished. The flag lets OnDestroy remove exactly the subscription made
            // here.
            if (!OrderController.Instance.MyRestaurant.IsMainTriggered)
            {
                MainOrderEventController.Instance.OnEventFinished += LoadFirstWeaponTutorial;
                _isEventAssigned = true;
            } else {
                LoadFirstWeaponTutorial();
            }
        }
        else {
            // The kitchen tutorial loads only when the cook and kitchen flags are both still 0.
            // Once both the first-weapon and cook steps are done, nothing loads.
            bool hasCook = LocalStorageRepository.GetInt("mr_cook_tutorial", 0) == 1;

            if (!hasCook) {
                bool hasKitchen = LocalStorageRepository.GetInt("mr_kitchen_tutorial", 0) == 1;

                if (!hasKitchen) {
                    LoadKitchenTutorial();
                }
            }
        }
    }

    private void OnDestroy() {
        if (_isEventAssigned && MainOrderEventController.Instance != null)
        {
            MainOrderEventController.Instance.OnEventFinished -= LoadFirstWeaponTutorial;
        }
    }

    public void LoadFirstWeaponTutorial()
    {
        var tutorial = Instantiate(Resources.Load("Tutorial/First Weapon", typeof(GameObject))) as GameObject;
        // Passing worldPositionStays as false keeps the prefab's local position, rotation and
        // scale relative to the new parent.
        tutorial.transform.SetParent(TutorialParent.transform, false);
        this.FirstWeaponTutorial = tutorial.GetComponent<FirstWeaponTutorial>();
        // The weapon-trigger flag is written at load time. The fairy-style tutorials instead write
        // their flags in the delayed open coroutine.
        LocalStorageRepository.SetInt("mr_weapon_trigger", 1);
        StartCoroutine(OpenFirstWeapon());
    }

    private IEnumerator OpenFirstWeapon()
    {
        yield return new WaitForSeconds(0.1f);
        // All energy notifications are disabled just before the first page opens.
        EnergyNotif.DisableAll();
        this.FirstWeaponTutorial.DisplayFirstWeapon();
    }

    public void LoadFairyTutorial() {
        var tutorial = Instantiate(Resources.Load("Tutorial/Fairy Tutorial", typeof(GameObject))) as GameObject;
        tutorial.transform.SetParent(TutorialParent.transform, false);
        this.FairyTutorial = tutorial.GetComponent<FairyTutorial>();

        StartCoroutine(OpenFairyTutorial());
    }

    private IEnumerator OpenFairyTutorial() {
        yield return new WaitForSeconds(0.1f);
        // The done flag is saved only when the delay completes. If this object is destroyed within
        // the 0.1 seconds, the coroutine stops and the flag stays unset.
        LocalStorageRepository.SetInt("mr_fairy_tutorial", 1);
        this.FairyTutorial.DisplayFairyPopUp();
    }

    public void LoadAdsTutorial() {
        var tutorial = Instantiate(Resources.Load("Tutorial/Ads Tutorial", typeof(GameObject))) as GameObject;
        tutorial.transform.SetParent(TutorialParent.transform, false);
        AdsTutorial = tutorial.GetComponent<FairyTutorial>();

        StartCoroutine(OpenAdsTutorial());
    }

    private IEnumerator OpenAdsTutorial() {
        yield return new WaitForSeconds(0.1f);
        LocalStorageRepository.SetInt("mr_ads_tutorial", 1);
        AdsTutorial.DisplayFairyPopUp();
    }

    public void LoadGnomeTutorial() {
        var tutorial = Instantiate(Resources.Load("Tutorial/Gnome Tutorial", typeof(GameObject))) as GameObject;
        tutorial.transform.SetParent(TutorialParent.transform, false);
        GnomeTutorial = tutorial.GetComponent<FairyTutorial>();

        StartCoroutine(OpenGnomeTutorial());
    }

    private IEnumerator OpenGnomeTutorial() {
        yield return new WaitForSeconds(0.1f);
        LocalStorageRepository.SetInt("mr_gnome_tutorial", 1);
        GnomeTutorial.DisplayFairyPopUp();
    }

    public void LoadElixirTutorial() {
        var tutorial = Instantiate(Resources.Load("Tutorial/Elixir Tutorial", typeof(GameObject))) as GameObject;
        tutorial.transform.SetParent(TutorialParent.transform, false);
        ElixirTutorial = tutorial.GetComponent<FairyTutorial>();

        StartCoroutine(OpenElixirTutorial());
    }

    private IEnumerator OpenElixirTutorial() {
        yield return new WaitForSeconds(0.1f);
        LocalStorageRepository.SetInt("mr_elixir_tutorial", 1);
        ElixirTutorial.DisplayFairyPopUp();
    }

    public void LoadKitchenTutorial() {
        var tutorial = Instantiate(Resources.Load("Tutorial/Kitchen Tutorial", typeof(GameObject))) as GameObject;
        tutorial.transform.SetParent(TutorialParent.transform, false);
        this.KitchenTutorial = tutorial.GetComponent<KitchenTutorial>();

        StartCoroutine(OpenKitchenTutorial());
    }

    private IEnumerator OpenKitchenTutorial() {
        yield return new WaitForSeconds(0.1f);
        // Unlike the other open coroutines, this one writes no stored flag, so showing it leaves
        // the kitchen flag check in WaitInit unchanged.
        this.KitchenTutorial.DisplayKitchenTutorial();
    }

    public void LoadHunterTutorial() {
        var tutorial = Instantiate(Resources.Load("Tutorial/Hunter Tutorial", typeof(GameObject))) as GameObject;
        tutorial.transform.SetParent(TutorialParent.transform, false);
        HunterTutorial = tutorial.GetComponent<FairyTutorial>();

        StartCoroutine(OpenHunterTutorial());
    }

    private IEnumerator OpenHunterTutorial() {
        yield return new WaitForSeconds(0.1f);
        LocalStorageRepository.SetInt("mr_hunter_tutorial", 1);
        HunterTutorial.DisplayFairyPopUp();
    }
}
