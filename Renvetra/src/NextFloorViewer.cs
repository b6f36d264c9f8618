/*
 * Shows the next endless-tower floor's health, monster, weapon level and floor, then goes to
 * battle once the event battle period check finishes. SetNextFloor reads EndlessTower and event
 * monster data; GoToBattle runs WaitLoadLB, which keeps the button disabled during the check.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;
using System.Collections;

public class NextFloorViewer : MonoBehaviour {
    public LocalizeLabel FloorLevel;
    public LocalizeLabel MonsterName;
    public Text WeaponLevel;
    public Text Health;
    public Button NextButton;

    public Image MonsterIcon;
    public Image WeaponIcon;
    public GameObject WeaponLevelContainer;
    public WeaponRepo WeaponRepo;
    public MonsterBookRepo MonsterRepo;

    public void SetNextFloor() {

        // Health rounds up, so 42.1 shows "43%".
        Health.text = Mathf.CeilToInt((float)PlayerDataController.Instance.EndlessTower.HPPercentage) + "%";

        //Monster
        int eventMonsterId = (int)PlayerDataController.Instance.EndlessTower.EventMonsterId;
        // EventMonsterId indexes EventMonsters directly, so it must be within the list's range.
        EventMonster eventMonster = GameDataInitiator.Instance.EventMonsterList.EventMonsters[eventMonsterId];
        int monsterId = (int)eventMonster.MonsterId;

        // The shown level is equip level minus one, so level 3 shows "2" and level 1 or less hides
        // the container.
        if (PlayerDataController.Instance.PlayerData.GetEquipLevel(monsterId) - 1 > 0) {
            WeaponLevelContainer.SetActive(true);
            WeaponLevel.text = (PlayerDataController.Instance.PlayerData.GetEquipLevel(monsterId) - 1) + "";
        }
        else {
            WeaponLevelContainer.SetActive(false);
        }

        //Name
        MonsterName.SetKey("MON_NAME_" + monsterId);

        //Weapon
        WeaponIcon.sprite = WeaponRepo.GetWeapon(monsterId);

        //MonsterAvatar
        MonsterIcon.sprite = MonsterRepo.GetAvatar(monsterId);

        //Floor
        FloorLevel.SetDay((int)PlayerDataController.Instance.EndlessTower.Floor, "DAY");
    }

    public void GoToBattle() {
        StartCoroutine(WaitLoadLB());
    }

    private IEnumerator WaitLoadLB() {
        NextButton.interactable = false;
        EventBattleController.Instance.CheckPeriod();

        yield return new WaitUntil(() => {
            // A null LoadLB is taken to mean the period check has finished.
            return (EventBattleController.Instance.LoadLB == null);
        });

        // If the reset panel is open after the check, the scene change is skipped and the player
        // stays on the notice.
        if (!EventPageUIController.Instance.EventResetPanel.activeSelf) {
            SceneController.Instance.MoveToEventDungeon();
        }

        NextButton.interactable = true;
    }
}
