/*
 * Serializable monster record filled by MonsterList.Init from monster data, holding stats, recipe
 * drop chance and ids in obscured types.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Monster {
	public ObscuredInt Id;
	public ObscuredString Name;
	public ObscuredString Description;
	public ObscuredInt HP;
	public ObscuredInt RecipeId;
	public ObscuredFloat RecipeChance;
	public ObscuredInt Attack;
	public ObscuredFloat AttackDelay;
	public ObscuredInt IngredientId;
	public ObscuredInt SpriteId;
    public ObscuredInt ProcessDialogueId;
}
