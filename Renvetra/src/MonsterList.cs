/*
 * Builds a dictionary of Monster records keyed by Id from FlatBuffers monster data. The data comes
 * from a supplied buffer or, when none is given, from the bundled Data/monsters resource. Both
 * constructors finish by calling Init, which rebuilds the dictionary from the raw list.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MonsterList{
	public Dictionary<int, Monster> Monsters;
	GameData.MonsterRepo.MonstersList rawList;

	public MonsterList(Google.FlatBuffers.ByteBuffer bufferData){
		// A null buffer falls back to the bundled resource, matching the parameterless
		// constructor.
		if (bufferData != null) {
			Debug.Log ("Recipes Data is null");
			rawList = GameData.MonsterRepo.MonstersList.GetRootAsMonstersList (bufferData);
		} else {
			TextAsset textAsset = Resources.Load ("Data/monsters") as TextAsset;
			Google.FlatBuffers.ByteBuffer bb = new Google.FlatBuffers.ByteBuffer (textAsset.bytes);
			rawList = GameData.MonsterRepo.MonstersList.GetRootAsMonstersList (bb);
		}
       
		Init ();
	}

	public MonsterList(){
        TextAsset textAsset = Resources.Load ("Data/monsters") as TextAsset;
		Google.FlatBuffers.ByteBuffer bb = new Google.FlatBuffers.ByteBuffer (textAsset.bytes);
		rawList = GameData.MonsterRepo.MonstersList.GetRootAsMonstersList (bb);
        Init ();
	}

	public void Init(){
		// A fresh dictionary is made on each call, so running Init again replaces earlier entries
		// instead of adding duplicates.
		Monsters = new Dictionary<int, Monster> ();

        for (int i = 0; i < rawList.MonstersLength; i++) {
			
            GameData.MonsterRepo.MonsterItem item = rawList.Monsters(i).Value;
			Monster newMonster = new Monster();
			newMonster.Id = item.Id;
			newMonster.Name = item.Name;
			newMonster.Description = item.Description;
			newMonster.RecipeId = item.RecipeId;
			newMonster.RecipeChance = item.Chance;
			newMonster.Attack = item.Attack;
			newMonster.AttackDelay = item.AttackDelay;
            newMonster.IngredientId = item.IngredientId;
            newMonster.HP = item.Hp;
            newMonster.ProcessDialogueId = item.ProcessDialogueId;

			// Add throws if two monsters share an Id.
			Monsters.Add (newMonster.Id, newMonster);
		}
	}
}
