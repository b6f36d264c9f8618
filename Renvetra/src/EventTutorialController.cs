/*
 * Creates the endless-tower tutorial from a resource prefab on first use, opens it after a short
 * delay and stores a flag marking it shown; IsUIOpened reports whether the tutorial is open.
 */
using UnityEngine;
using System.Collections;

public class EventTutorialController : MonoBehaviour
{
    public GameObject TutorialParent;

    public EndlessTutorialViewer EndlessTowerTutorial;

    private bool _isUIOpened;
    public bool IsUIOpened {
        get {
            if (EndlessTowerTutorial != null && EndlessTowerTutorial.IsUIOpened)
                return true;
            else
                return _isUIOpened;
        }
    }

    public void LoadEndlessTowerTutorial()
    {
        // The prefab is instantiated only once; later calls reuse the same instance.
        if(EndlessTowerTutorial == null)
        {
            GameObject go = Instantiate(Resources.Load("Tutorial/Endless Tower Tutorial", typeof(GameObject))) as GameObject;
            go.transform.SetParent(TutorialParent.transform, false);

            EndlessTowerTutorial = go.GetComponent<EndlessTutorialViewer>();
        }

        StartCoroutine(OpenEndlessTowerTutorial());
    }

    private IEnumerator OpenEndlessTowerTutorial()
    {
        // Waits 0.1 seconds before the flag is stored and the introduction toggled.
        yield return new WaitForSeconds(0.1f);
        LocalStorageRepository.SetInt("mr_endless_tutorial", 1);
        EndlessTowerTutorial.DisplayIntroduction();
    }
}
