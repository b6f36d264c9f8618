/*
 * Fills one hunter map entry and reports taps on it through OnMapSelected, passing the stored
 * MapId. SetMap marks whether this is the hunter's current map and shows its level, the hunter's
 * catch rate, the localized name, target ingredient icons and the given preview sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MapItemViewer : MonoBehaviour {
  public int MapId;
  public GameObject SetIcon;
  public Image MapIcon;
  public Renvetra.Localize.LocalizeLabel Name;
  public Text Level;
  public Text CatchRate;
  public Image[] Target;
  public UnityAction<int> OnMapSelected = delegate { };

  public void SetMap(int mapId, Sprite mapIcon) {
    MapId = mapId;
    if (MapId == HunterController.Instance.MyHunter.CurrentMapId) {
      SetIcon.SetActive(true);
    } else {
      SetIcon.SetActive(false);
    }

    int level = HunterController.Instance.MyHunter.GetMapLevel(mapId);
    // The length of the map's BuyPrice array is the level cap. With 3 prices, levels 0 to 2 show
    // their number and level 3 or higher shows MAX.
    if (level >= GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[mapId].BuyPrice.Length) {
      Level.text = "MAX";

    } else {
      Level.text = level.ToString();
    }

    int prob = HunterController.Instance.MyHunter.GetMapProbability(mapId);
    CatchRate.text = prob.ToString() + "%";

    HunterDungeon dungeon = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[mapId];
    Name.SetKey("HUNTER_NAME_" + dungeon.Id);

    // Extra target slots are hidden, and the used ones shown again after an earlier map hid them.
    for (int i = 0; i < Target.Length; i++) {
      if (i < dungeon.DungeonId.Length) {
        Target[i].gameObject.SetActive(true);
        DungeonFloor floor = GameDataInitiator.Instance.FloorsList.Floors[(int)dungeon.DungeonId[i]];
        Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[(int)floor.MonsterId];
        Target[i].sprite = IngredientResourcesRepository.Instance.GetIngredientSprite((int)monster.IngredientId);
      } else {
        Target[i].gameObject.SetActive(false);
      }
    }

    MapIcon.sprite = mapIcon;
  }

  /// <summary>
  /// Sends whatever MapId holds, which is the value from the last SetMap call.
  /// </summary>
  public void ChooseMap() {
    OnMapSelected(MapId);
  }
}
