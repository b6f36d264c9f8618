using UnityEngine;
using System.Collections.Generic;

public class WinPanelController : MonoBehaviour
{
    public ItemDropViewer ItemDrop;
    public MonsterBookRepo MonsterRepo;
    public DungeonPreviewRepo DungeonRepo;

    void Start()
    {
    
    }

    public void RefreshVisual(int dungeonId , int stars, bool isPerfect, bool isRare, List<Ingredient> list)
	{
        // The two arrays run parallel: index i of ingredientQtys is the drop quantity for the
        // item id at index i of ingredientIds.
        int[] ingredientIds = new int[list.Count];
        int[] ingredientQtys = new int[list.Count];

        for(int i = 0; i < list.Count;i++)
        {
            ingredientIds[i] = (int)list[i].Id;
            ingredientQtys[i] = (int)list[i].BaseDropQty;
        }
        // dungeonId indexes the floor list directly, and the floor's MonsterId indexes the monster
        // list, so both must be in range.
        DungeonFloor floor = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
        Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[(int)floor.MonsterId];

        ItemDrop.SetPrize(dungeonId,ingredientIds, ingredientQtys, stars, isPerfect,isRare);
        ItemDrop.SetMonsterVisual(MonsterRepo.GetAvatar((int)(monster.Id)), DungeonRepo.GetPreview((int)(floor.Id)));
    }

}
