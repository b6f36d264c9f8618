/*
 * Lists the hunter's maps as selectable items and applies the chosen one. RefreshView builds the
 * items on first use, then fills each with its map id and the preview of that map's first dungeon.
 * Picking an item calls SetMap, which sets up the hunter's map and switches the tavern UI to the
 * hunter selection and selected map displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class HunterSelectionViewer : MonoBehaviour {
  public bool IsLoaded {
    get { return _isLoaded; }
  }

  public GameObject Parent;
  public MapItemViewer[] Maps;
  public Text WaitingText;
  public DungeonPreviewRepo DungeonPreview;

  private bool _isLoaded;

  void InitData() {
    // Sized once from the hunter's map count. One Tavern/Map prefab is loaded per map and parented
    // without keeping its world position.
    Maps = new MapItemViewer[HunterController.Instance.MyHunter.Maps.Count];
    for (int i = 0; i < Maps.Length; i++) {
      GameObject map = Instantiate(Resources.Load("Tavern/Map", typeof(GameObject))) as GameObject;
      map.transform.SetParent(Parent.transform, false);
      Maps[i] = map.GetComponent<MapItemViewer>();
      Maps[i].OnMapSelected += SetMap;
    }

    _isLoaded = true;
  }

  public void SetMap(int mapId) {
    HunterController.Instance.MyHunter.SetUpMap(mapId);
    TavernUIController.Instance.DisplayHunterSelection();
    TavernUIController.Instance.DisplayMapSelected();
  }

  public void RefreshView() {
    if (!_isLoaded) {
      InitData();
    }

    for (int i = 0; i < Maps.Length; i++) {
      HunterDungeon hunterDungeon = GameDataInitiator.Instance.HunterDungeonList.HunterDungeons[HunterController.Instance.MyHunter.Maps[i].Id];
      Maps[i].SetMap(
        HunterController.Instance.MyHunter.Maps[i].Id,
        DungeonPreview.GetPreview((int)hunterDungeon.DungeonId[0])
        );
    }
  }
}
