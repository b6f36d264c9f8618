/*
 * Shows a dungeon reward screen: SetPrize fills ingredient slots, sets localized monster name and
 * dialogue keys, and starts a coroutine that reveals stars and then a rare or perfect badge with
 * sounds. PlayIngredient, run as a coroutine by the caller, starts each visible ingredient slot
 * moving with the inventory popup. The popup's quantities update when an icon mover raises
 * OnItemClaimed, which is subscribed in Start and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Renvetra.Localize;

public class ItemDropViewer : MonoBehaviour {
    public Image MonsterIcon;
    public Image Background;

    public LocalizeLabel MonsterName;
    public LocalizeLabel ProcessSummary;

    public AudioClip[] StarClip;

    public RandomDropViewer[] ReceivedIngredients;
    public GameObject[] Stars;
    public GameObject PerfectIcon;
    public GameObject RareIcon;
    public GameObject RarePerfectIcon;

    public InventoryPopUpController InventPopUp;

    void Start()
    {
        for(int i=0; i<ReceivedIngredients.Length; i++)
        {
            for(int j=0; j<ReceivedIngredients[i].IconMover.Length; j++)
            {
                ReceivedIngredients[i].IconMover[j].OnItemClaimed += InventPopUp.UpdateInventoryQty;
            }
        }
    }

    private void OnDestroy()
    {
        for(int i=0; i<ReceivedIngredients.Length; i++)
        {
            for(int j=0; j<ReceivedIngredients[i].IconMover.Length; j++)
            {
                ReceivedIngredients[i].IconMover[j].OnItemClaimed -= InventPopUp.UpdateInventoryQty;
            }
        }
    }
    
    /// <summary>
    /// ingredientQtys must be at least as long as ingredientIds; slots beyond ingredientIds are
    /// hidden, and ids beyond the slot count are ignored.
    /// </summary>
    public void SetPrize(int dungeonId, int[] ingredientIds, int[] ingredientQtys, int stars, bool isPerfect = false, bool isRare = false)
    {
        StartCoroutine(ActivateStars(stars, isPerfect, isRare));

        for(int i=0; i<ReceivedIngredients.Length; i++)
        {
            if(i < ingredientIds.Length)
            {
                ReceivedIngredients[i].gameObject.SetActive(true);
                ReceivedIngredients[i].SetItem(ingredientIds[i]);
                ReceivedIngredients[i].SetQuantity(ingredientQtys[i]);
            }
            else
            {
                ReceivedIngredients[i].gameObject.SetActive(false);
            }
        }

        // dungeonId indexes the floor list directly. If the floor's monster is not in the monster
        // list, the method returns and leaves the name and summary labels unchanged.
        DungeonFloor floorInfo = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
        if(!GameDataInitiator.Instance.MonsterList.Monsters.ContainsKey(floorInfo.MonsterId)) return;
        MonsterName.SetKey("MON_NAME_" + floorInfo.MonsterId);

        Monster monsterInfo = GameDataInitiator.Instance.MonsterList.Monsters[floorInfo.MonsterId];
        ProcessSummary.SetKey("DIALOGUE_TAP_" + monsterInfo.ProcessDialogueId);
    }

    /// <summary>
    /// Each star slot takes 0.3 s whether shown or hidden, and star i plays StarClip[i]. E.g. stars
    /// 2 with 3 slots: two shown with sounds, the third hidden, 0.9 s before any badge.
    /// </summary>
    IEnumerator ActivateStars(int stars, bool isPerfect, bool isRare)
    {
        for(int i=0; i<Stars.Length; i++)
        {
            if(i < stars)
            {
                Stars[i].SetActive(true);
                SoundManager.Instance.PlaySFX(StarClip[i]);
            }
            else
            {
                Stars[i].SetActive(false);
            }
            yield return new WaitForSeconds(0.3f);
        }
        // Rare wins: a rare perfect result shows RareIcon and then RarePerfectIcon, reusing
        // StarClip 0 and 1, while PerfectIcon is shown only for a non-rare perfect and is left
        // untouched on rare results.
        if(isRare)
        {
            yield return new WaitForSeconds(0.3f);
            RareIcon.SetActive(true);
            SoundManager.Instance.PlaySFX(StarClip[0]);
            if(isPerfect)
            {
                yield return new WaitForSeconds(0.3f);
                RarePerfectIcon.SetActive(true);
                SoundManager.Instance.PlaySFX(StarClip[1]);
            }
            else
            {
                RarePerfectIcon.SetActive(false);
            }
        }
        else
        {
            RareIcon.SetActive(false);
            RarePerfectIcon.SetActive(false);
            if(isPerfect)
            {
                yield return new WaitForSeconds(0.3f);
                PerfectIcon.SetActive(true);
                SoundManager.Instance.PlaySFX(StarClip[0]);
            }
            else
            {
                PerfectIcon.SetActive(false);
            }
        }
    }
    
    public IEnumerator PlayIngredient()
    {
        for(int i=0; i<ReceivedIngredients.Length; i++)
        {
            if(ReceivedIngredients[i].gameObject.activeSelf)
            {
                yield return new WaitForSeconds(0.1f);
                ReceivedIngredients[i].StartMoving(InventPopUp);
            }
            
            // Every slot, shown or hidden, adds a 0.5 s gap, so hidden slots still delay the ones
            // after them.
            yield return new WaitForSeconds(0.5f);
        }
    }
    public void SetMonsterVisual(Sprite monster, Sprite bg)
    {
        MonsterIcon.sprite = monster;
        Background.sprite = bg;
    }
}
