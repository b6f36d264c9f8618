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
        // The two arrays run parallel: index i of ipQty is the drop quantity for the item id at
        // index i of ipIds.
        int[] ipIds = new int[list.Count];
        int[] ipQty = new int[list.Count];

        for(int i = 0; i < list.Count;i++)
        {
            ipIds[i] = (int)list[i].Id;
            ipQty[i] = (int)list[i].BaseDropQty;
        }
        // dungeonId indexes the floor list directly, and the floor's MonsterId indexes the monster
        // list, so both must be in range.
        DungeonFloor dfItem = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
        Monster item = GameDataInitiator.Instance.MonsterList.Monsters[(int)dfItem.MonsterId];

        ItemDrop.SetPrize(dungeonId,ipIds, ipQty, stars, isPerfect,isRare);
        ItemDrop.SetMonsterVisual(MonsterRepo.GetAvatar((int)(item.Id)), DungeonRepo.GetPreview((int)(dfItem.Id)));
    }

}
