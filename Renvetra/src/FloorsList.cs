/*
 * Builds a dictionary of DungeonFloor records from FlatBuffers dungeon data, taken either from a
 * supplied buffer or from the bundled Data/dungeons resource. It also looks up which dungeon uses
 * a given equip. Both constructors end by calling Init, which copies each raw dungeon into
 * obscured fields keyed by Id.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using GameData.DungeonRepo;
using Google.FlatBuffers;


public class FloorsList {
	public Dictionary<int, DungeonFloor> Floors;
	DungeonsList rawList;
	public FloorsList(ByteBuffer bufferData) {
		// A null buffer falls back to the bundled resource, the same path the parameterless
		// constructor takes.
		if (bufferData != null) {
			Debug.Log ("Dungeon Data is null");
			rawList = DungeonsList.GetRootAsDungeonsList (bufferData);
		} else {
			TextAsset textAsset = Resources.Load ("Data/dungeons") as TextAsset;
			ByteBuffer bb = new ByteBuffer (textAsset.bytes);
			rawList = DungeonsList.GetRootAsDungeonsList (bb);
		}
		Init ();
	}

	public FloorsList(){
		TextAsset textAsset = Resources.Load ("Data/dungeons") as TextAsset;
		ByteBuffer bb = new ByteBuffer (textAsset.bytes);
		rawList = DungeonsList.GetRootAsDungeonsList (bb);
		Init ();
	}

	public void Init(){
		// Init creates a new dictionary each time, so calling it again replaces the earlier
		// entries.
		Floors = new Dictionary<int, DungeonFloor>();
		for (int i = 0; i < rawList.DungeonsLength; i++) {
			Dungeon rawDungeon = rawList.Dungeons (i).Value;
			DungeonFloor floor = new DungeonFloor ();
			floor.Id = rawDungeon.Id;
			floor.Name = rawDungeon.Name;
			floor.MonsterId = rawDungeon.MonsterId;
			floor.BackgroundId = rawDungeon.BgId;
			floor.ThumbnailId = rawDungeon.ThumbnailId;
			floor.EquipId = rawDungeon.EquipId;
			floor.ChestId = new ObscuredInt[rawDungeon.IngredientsLength];
			for (int k = 0; k < floor.ChestId.Length; k++) {
				floor.ChestId [k] = rawDungeon.Ingredients (k);
			}
			// Add throws if the data holds a duplicate Id.
			Floors.Add (floor.Id, floor);
		}
	}

	public int SearchDungeonByEquip(int equipId){
		int resultId = -1;
		// Returns the first match in dictionary enumeration order, or -1 when no floor uses
		// equipId.
		foreach (int dungeonId in Floors.Keys) {
			if (Floors [dungeonId].EquipId == equipId) {
				resultId = dungeonId;
				break;
			}
		}
		return resultId;
	}

}
