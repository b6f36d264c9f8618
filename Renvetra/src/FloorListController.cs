using System.Collections;
using UnityEngine;

/// <summary>
/// Floor selection: fills the map's floor cards, card i with floor i, and opens the confirm popup
/// for the card tapped. A floor opens once its weapon is owned; a locked floor whose weapon the
/// player's level allows offers the way to the blacksmith instead.
/// </summary>
public class FloorListController : MonoBehaviour
{
    public FloorItemViewer[] Floors;
    public DungeonPreviewRepo BackgroundRepo;
    public MonsterBookRepo MonsterRepo;
    public WeaponRepo WeaponRepo;

    IEnumerator Start()
    {
        yield return new WaitUntil(() => PlayerDataController.Instance.IsLoaded);

        PlayerData playerData = PlayerDataController.Instance.PlayerData;
        for (int i = 0; i < Floors.Length; i++)
        {
            // Cards past the data's floors stay hidden.
            if (!GameDataInitiator.Instance.FloorsList.Floors.ContainsKey(i))
            {
                Floors[i].gameObject.SetActive(false);
                continue;
            }

            DungeonFloor floor = GameDataInitiator.Instance.FloorsList.Floors[i];
            Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[floor.MonsterId];
            Ingredient meat = GameDataInitiator.Instance.IngredientsList.GetIngredient(monster.IngredientId);
            Equip equip = GameDataInitiator.Instance.EquipList.Equips[floor.EquipId];

            FloorItemViewer item = Floors[i];
            item.SetDungeon(floor.Id, floor.Name, meat.Id, BackgroundRepo.GetPreview(floor.BackgroundId),
                MonsterRepo.GetAvatar(monster.Id), WeaponRepo.GetWeapon(equip.Id),
                IngredientResourcesRepository.Instance.GetIngredientSprite(meat.SpriteId), equip.Id, playerData.DungeonStars[floor.Id]);

            if (playerData.UnlockEquips[equip.Id])
            {
                item.UnlockFloor();
            }
            else if (playerData.Level >= equip.UnlockLevel)
            {
                item.ShowUnlockButton();
            }

            item.OnFloorClicked += SelectFloor;
        }
    }

    private void SelectFloor(int dungeonId, Sprite bg, Sprite weapon, Sprite monster)
    {
        DungeonFloor floor = GameDataInitiator.Instance.FloorsList.Floors[dungeonId];
        if (!PlayerDataController.Instance.PlayerData.UnlockEquips[floor.EquipId])
        {
            Debug.Log("Floor is still locked");
            return;
        }

        DungeonConfirmViewer.Instance.SetDungeon(dungeonId, bg, weapon, monster);
        // A floor cleared with every star can be skipped for its meat.
        DungeonConfirmViewer.Instance.Skip.SetActive(PlayerDataController.Instance.PlayerData.IsDungeonSkipable(dungeonId));
        DungeonConfirmViewer.Instance.DisplayConfirmation();
    }
}
