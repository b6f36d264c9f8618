/*
 * Loads the dungeon tutorial prefab from Resources under TutorialParent and sets two local-storage
 * flags, then after a short delay hooks battle start to the tutorial's close event and opens it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DungeonTutorialController : MonoBehaviour {
    public GameObject TutorialParent;
    public DungeonTutorial DungeonTutorial;

    public void LoadTutorial()
    {
        GameObject obj = Instantiate(Resources.Load("Tutorial/Dungeon Tutorial", typeof(GameObject))) as GameObject;
        // Passing false keeps the prefab's local layout instead of preserving its world position.
        obj.transform.SetParent(TutorialParent.transform, false);
        DungeonTutorial = obj.GetComponent<DungeonTutorial>();
        LocalStorageRepository.SetInt("mr_weapon_trigger", 0);
        LocalStorageRepository.SetInt("mr_first_weapon", 1);
        StartCoroutine(OpenTutorial());
    }
    IEnumerator OpenTutorial()
    {
        yield return new WaitForSeconds(0.1f);
        DungeonTutorial.OnTutorialClosed += BattleController.Instance.StartBattle;
        DungeonTutorial.DisplayIntroduction();
    }
}
