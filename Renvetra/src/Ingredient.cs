/*
 * Holds one ingredient's catalog values in anti-cheat wrapped fields that Unity can serialize.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Ingredient
{
	public ObscuredInt Id;
	public ObscuredInt Type;
	public ObscuredString Name;
	public ObscuredString Description;
	public ObscuredFloat DropChance;
	public ObscuredInt BaseDropQty;
	public ObscuredInt BonusDropQty;
	public ObscuredInt SellPrice;
	public ObscuredInt BuyPrice;
	public ObscuredInt Exp;
	public ObscuredBool IsRaw;
	public ObscuredInt SpriteId;
	public ObscuredString Hint;
	public ObscuredInt UnlockLevel;
	public ObscuredInt UnlockShopLevel;
	public ObscuredInt RecipeId;

	public Ingredient ()
	{
	}

	/// <summary>
	/// Copies only Id, Name, DropChance, BaseDropQty, SellPrice, IsRaw and SpriteId from other.
	/// BonusDropQty starts at 0 and every other field keeps its default.
	/// </summary>
	public Ingredient (Ingredient other)
	{
		this.Id = other.Id;
		this.Name = other.Name;
		this.DropChance = other.DropChance;
		this.BaseDropQty = other.BaseDropQty;
		this.SellPrice = other.SellPrice;
		this.IsRaw = other.IsRaw;
		this.SpriteId = other.SpriteId;
		this.BonusDropQty = 0;
	}

}
