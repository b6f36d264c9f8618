/*
 * Fills an event win panel with the score as text, plus a monster avatar and a background preview,
 * both looked up by the same dungeon id.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventWinViewer : MonoBehaviour {

    public Image MonsterIcon;
    public Image BGIcon;
    public Text Score;
    public MonsterBookRepo MonsterRepo;
    public DungeonPreviewRepo DungeonRepo;

	public void SetUp (int dungeonId, long score) {
        Score.text = score + string.Empty;
        MonsterIcon.sprite = MonsterRepo.GetAvatar(dungeonId);
        BGIcon.sprite = DungeonRepo.GetPreview(dungeonId);
	}

}
