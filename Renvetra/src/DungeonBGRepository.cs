/*
 * Scene singleton that creates dungeon background objects from prefabs stored under Resources.
 */
using UnityEngine;

public class DungeonBGRepository : MonoBehaviour
{
    private static DungeonBGRepository _instance;
    public static DungeonBGRepository Instance {
        get {
            if (_instance == null) {
                Debug.Log("Dungeon BG Repo is null");
            }
            return _instance;
        }
    }

    private void Awake() {
        if (_instance == null) {
            _instance = this;
        } else {
            Debug.Log("Instance already exist, destroying object");
            Destroy(this);
        }
    }

    private void OnDestroy() {
        if (_instance == this) {
            _instance = null;
        }
    }

    /// <summary>
    /// Loads the prefab at "Dungeon/BG" plus the id, so id 3 loads "Dungeon/BG3", and returns a new
    /// unparented instance on each call.
    /// </summary>
    public GameObject GetBackground(int id) {
        return Instantiate(Resources.Load("Dungeon/BG" + id, typeof(GameObject))) as GameObject;
    }
}
