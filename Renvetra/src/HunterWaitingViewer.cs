/*
 * Fills the waiting panel for a hunter map with its localized name, the time of the hunter's
 * nearest checkpoint, the catch chance and up to Meats.Length target ingredient icons, hiding any
 * unused slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class HunterWaitingViewer : MonoBehaviour {
  public Renvetra.Localize.LocalizeLabel MapName;
  public Text Next;
  public Text Percentage;
  public Image[] Meats;

  public void SetMap(int id) {
    HunterDungeon hunterDungeon = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[id];
    MapName.SetKey("HUNTER_NAME_" + id);
    Next.text = HunterController.Instance.MyHunter.GetNearestCheckPoint().ToShortTimeString();
    // Each level past the first adds 3 points to the base probability. At level 3 with a base of
    // 0.5, the value is (0.5 + 0.06) * 100, shown as 56%.
    int mapLevel = HunterController.Instance.MyHunter.GetMapLevel(id) - 1;
    float percentPerLevel = mapLevel * 3f / 100f;
    int prob = Mathf.RoundToInt(((float)hunterDungeon.Probability + percentPerLevel) * 100);
    Percentage.text = prob.ToString() + "%";
    for (int j = 0; j < Meats.Length; j++) {
      if (j < hunterDungeon.DungeonId.Length) {
        DungeonFloor dungeon = GameDataInitiator.Instance.FloorsList.Floors[(int)hunterDungeon.DungeonId[j]];
        Monster monster = GameDataInitiator.Instance.MonsterList.Monsters[(int)dungeon.MonsterId];
        Meats[j].sprite = IngredientResourcesRepository.Instance.GetIngredientSprite((int)monster.IngredientId);
        Meats[j].gameObject.SetActive(true);
      } else {
        Meats[j].gameObject.SetActive(false);
      }
    }
  }
}
