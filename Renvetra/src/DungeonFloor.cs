/*
 * Serializable record of one dungeon floor, filled by FloorsList.Init from dungeon data, with
 * every value held in obscured types.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class DungeonFloor {
	public ObscuredInt Id;
	public ObscuredString Name;
	public ObscuredInt MonsterId;
	public ObscuredInt BackgroundId;
	public ObscuredInt ThumbnailId;
	public ObscuredInt EquipId;
	public ObscuredInt[] ChestId;
}
