/*
 * Builds lookup tables of Ingredient objects from a FlatBuffers ingredient table, read from a
 * given buffer or from the bundled Data/ingredients resource. Init splits the entries by type into
 * raw ingredients and recipe-made ones, each keyed by Id. GetIngredient and HasIngredient search
 * both tables.
 */
using System.Collections.Generic;
using UnityEngine;

using GameData.IngredientRepo;
using Google.FlatBuffers;

public class IngredientsList
{
	public Dictionary<int, Ingredient>Ingredients;
	public Dictionary<int, Ingredient>RecipeIngredients;

	private GameData.IngredientRepo.IngredientsList rawList;

	public IngredientsList (ByteBuffer bufferData)
	{
		if (bufferData != null) {
			Debug.Log ("Ingredients Data is null");
			this.rawList = GameData.IngredientRepo.IngredientsList.GetRootAsIngredientsList (bufferData);

		} else {
			TextAsset loadedBinary = (Resources.Load ("Data/ingredients") as TextAsset);
			ByteBuffer defaultByteBuffer = new ByteBuffer (loadedBinary.bytes);
			this.rawList = GameData.IngredientRepo.IngredientsList.GetRootAsIngredientsList (defaultByteBuffer);
		}

		Init ();
	}

	public IngredientsList ()
	{
		TextAsset loadedBinary = (Resources.Load ("Data/ingredients") as TextAsset);
		ByteBuffer defaultByteBuffer = new ByteBuffer (loadedBinary.bytes);
		this.rawList = GameData.IngredientRepo.IngredientsList.GetRootAsIngredientsList (defaultByteBuffer);

		Init ();
	}

	/// <summary>
	/// Rebuilds both dictionaries from rawList, so calling it again discards earlier entries.
	/// Dictionary.Add throws if two entries in the same table share an Id.
	/// </summary>
	public void Init ()
	{
		this.Ingredients = new Dictionary<int, Ingredient> ();
		this.RecipeIngredients = new Dictionary<int, Ingredient> ();
		for (int i = 0; i < this.rawList.IngredientsLength; i++) {
			var singleIngredient = this.rawList.Ingredients (i).Value;
			var ingredient = new Ingredient ();

			ingredient.Id = singleIngredient.Id;
			ingredient.Type = singleIngredient.Type;

			ingredient.Name = singleIngredient.Name;
			ingredient.Description = singleIngredient.Description;
			// Stored values are percentages, so a stored 25 becomes 0.25.
			ingredient.DropChance = singleIngredient.DropChance / 100f;
			ingredient.BaseDropQty = singleIngredient.BaseDropQty;
			ingredient.SellPrice = singleIngredient.SellPrice;
			ingredient.BuyPrice = singleIngredient.BuyPrice;
			ingredient.Exp = singleIngredient.Exp;
			ingredient.UnlockLevel = singleIngredient.UnlockLevel;
			ingredient.UnlockShopLevel = singleIngredient.ShopLevel;
			ingredient.SpriteId = singleIngredient.SpriteId;
			ingredient.Hint = singleIngredient.Hint; 
			ingredient.RecipeId = singleIngredient.RecipeId;
			// Any type other than COOK_RECIPE counts as raw.
			if (ingredient.Type != EIngredientType.COOK_RECIPE) {
				ingredient.IsRaw = true;
				this.Ingredients.Add (ingredient.Id, ingredient);
			} else {
				ingredient.IsRaw = false;
				this.RecipeIngredients.Add (ingredient.Id, ingredient);
			}
		}
	}

	/// <summary>
	/// The raw table is checked first, so an Id present in both tables returns the raw entry.
	/// Returns null when the Id is in neither.
	/// </summary>
	public Ingredient GetIngredient (int id)
	{
		if (this.Ingredients.ContainsKey (id))
			return this.Ingredients [id];
		if (this.RecipeIngredients.ContainsKey (id))
			return this.RecipeIngredients [id];
		return null;
	}

	public bool HasIngredient (int id)
	{
		bool result = false;
		if (this.Ingredients.ContainsKey (id))
			result = true; 
		if (this.RecipeIngredients.ContainsKey (id))
			result = true; 
		return result;
	}

}
