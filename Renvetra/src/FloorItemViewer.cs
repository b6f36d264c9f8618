/*
 * Drives one floor entry in a dungeon list. SetDungeon fills its labels, icons, stars and badges,
 * and ClickFloor passes the stored id and current sprites to whatever handler is assigned to
 * OnFloorClicked. UnlockFloor and ShowUnlockButton only toggle panels, while ClickUnlockButton
 * saves a local storage flag and moves to the market scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Renvetra.Localize;

public class FloorItemViewer : MonoBehaviour {

    /// <summary>
    /// Stays -1 until SetDungeon runs, so a click before setup reports -1.
    /// </summary>
    public int DungeonId = -1;
	public LocalizeLabel Requirement;
	public LocalizeLabel DungeonName;
    public LocalizeLabel MeatName;
    public Image BG;
	public Image LockBG;
	public Image MonsterIcon;
	public Image WeaponIcon;
    public Image MeatIcon;
	public GameObject LockPanel;
    public GameObject[] Stars;
    public GameObject PerfectIcon;
    public GameObject RareIcon;
    public GameObject RarePerfectIcon;
    public GameObject UnlockButton;

    /// <summary>
    /// Starts as an empty handler, so ClickFloor can invoke it without a null check.
    /// </summary>
    public UnityAction<int, Sprite, Sprite, Sprite> OnFloorClicked = (dungeonId, bg, weapon, monster) => {};

	public void UnlockFloor(){
		LockPanel.SetActive (false);
	}	

    public void ShowUnlockButton()
    {
        UnlockButton.SetActive(true);
    }

	public void SetDungeon(int id, string name, int meatId, Sprite background, Sprite monster, Sprite weapon, Sprite meat,  int equipId, int star){
		DungeonId = id;
		DungeonName.SetKey ("DUN_NAME_"+id);
        MeatName.SetKey("ING_NAME_" + meatId);
        BG.sprite = background;
		MonsterIcon.sprite = monster;
		WeaponIcon.sprite = weapon;
        MeatIcon.sprite = meat;
        // equipId indexes the global equip list, and that equip's UnlockLevel goes into the
        // requirement label.
        Equip equip = GameDataInitiator.Instance.EquipList.Equips[equipId];
		Requirement.SetRequirement ("FLOOR_REQUIREMENT_" + id, equip.UnlockLevel);
        // This loop only switches stars on, and star must not exceed Stars.Length or indexing
        // throws.
        for(int i = 0; i < star; i++)
        {
            Stars[i].SetActive(true);
        }

        // id indexes the inventory's perfect, rare and rare-perfect flags, and each badge is shown
        // only when its own flag is set.
        if (PlayerDataController.Instance.Inventory.MonsterPerfect[id])
            PerfectIcon.SetActive(true);
        else
            PerfectIcon.SetActive(false);

        if (PlayerDataController.Instance.Inventory.MonsterRare[id])
            RareIcon.SetActive(true);
        else
            RareIcon.SetActive(false);

        if (PlayerDataController.Instance.Inventory.MonsterRarePerfect[id])
            RarePerfectIcon.SetActive(true);
        else
            RarePerfectIcon.SetActive(false);

    }
	
	public void ClickFloor(){
        OnFloorClicked.Invoke(DungeonId, BG.sprite, WeaponIcon.sprite, MonsterIcon.sprite);
	}

    public void ClickUnlockButton()
    {
        LocalStorageRepository.SetInt("mr_sc_weaponry", 1);
        SceneController.Instance.MoveToMarket();
    }
}
