/*
 * Tracks four groups of stoves (boil, cook, process, other) and moves each stove through a cycle:
 * it is filled from the player's inventory, timed in whole seconds since 2000-01-01 UTC, and
 * collected once its cooking time has passed. Every method that takes a type uses it to pick one
 * of the four arrays, and the index it is given refers only to that array. Init must run before
 * use so the saved JSON under mr_kitchen_stoves replaces the default stoves. Cook, ForceCook,
 * GetFood, AddStoveQuantity and InstantFinish each call Save. Several methods also keep the
 * mr_is_cooking and mr_cooking_longest storage keys up to date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Kitchen
{

	/// <summary>
	/// Each array is indexed by the stoveIndex or index that callers pass, and the type code they
	/// pass chooses which of the four arrays is used.
	/// </summary>
	public Stove[] BoilStoves;
	public Stove[] CookStoves;
	public Stove[] ProcessStoves;
	public Stove[] OtherStoves;
	/// <summary>
	/// Starts as an empty delegate so it can be invoked with no subscribers. It receives the
	/// stove's index within its own array, the cooking time in seconds and the stove itself; the
	/// stove type is not passed.
	/// </summary>
	public UnityAction<int,int,Stove> OnCookingStarted = delegate(int stoveIndex, int time, Stove stove) {};

	private float AdsChance;
	/// <summary>
	/// Field initializers run before the constructor body, so each array gets 3 stoves.
	/// AddStoveQuantity raises these counts by one at a time.
	/// </summary>
	public ObscuredInt BoilQuantity = 3;
	public ObscuredInt CookQuantity = 3;
	public ObscuredInt ProcessQuantity = 3;
	public ObscuredInt OtherQuantity = 3;


	/// <summary>
	/// Builds the default layout that Init serializes as its fallback when nothing has been saved
	/// yet.
	/// </summary>
	public Kitchen(){
		this.BoilStoves = new Stove[BoilQuantity];
		for(int i=0;i<BoilQuantity;i++) {
			this.BoilStoves[i] = new Stove();
		}
		this.CookStoves = new Stove[CookQuantity];
		for(int i=0;i<CookQuantity;i++) {
			this.CookStoves[i] = new Stove();
		}
		this.ProcessStoves = new Stove[ProcessQuantity];
		for(int i=0;i<ProcessQuantity;i++) {
			this.ProcessStoves[i] = new Stove();
		}
		this.OtherStoves = new Stove[OtherQuantity];
		for(int i=0;i<OtherQuantity;i++) {
			this.OtherStoves[i] = new Stove();
		}
	}


	public void Init(){
		// The current default state, serialized to JSON, is the fallback value, so a first run
		// overwrites this object with itself.
		string kitchenDatas = LocalStorageRepository.GetString("mr_kitchen_stoves",JsonUtility.ToJson(this));
		JsonUtility.FromJsonOverwrite(kitchenDatas,this);
	}
	/// <summary>
	/// Re-announces every busy stove through OnCookingStarted, so listeners can rebuild their
	/// timers from state that has been loaded or restored.
	/// </summary>
	public void Refresh(){
		for(int i=0;i<this.BoilStoves.Length;i++){
			if(!this.BoilStoves[i].IsAvailable) {
				Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(this.BoilStoves[i].RecipeId);
				int cookingTime = recipe.CookingTime;
				// A stored CookingTime above zero wins over the recipe's time, because it may
				// already include the aura reduction. Zero or less falls back to the recipe's
				// time, and every reader in this class applies the same rule.
				if(this.BoilStoves[i].CookingTime > 0) {
					cookingTime = this.BoilStoves[i].CookingTime;
				}
				this.OnCookingStarted(i,cookingTime,this.BoilStoves[i]);
			}
		}
		for(int i=0;i<this.CookStoves.Length;i++){
			if(!this.CookStoves[i].IsAvailable) {
				Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(this.CookStoves[i].RecipeId);
				int cookingTime = recipe.CookingTime;
				if(this.CookStoves[i].CookingTime > 0) {
					cookingTime = this.CookStoves[i].CookingTime;
				}
				this.OnCookingStarted(i,cookingTime,this.CookStoves[i]);
			}
		}
		for(int i=0;i<this.ProcessStoves.Length;i++){
			if(!this.ProcessStoves[i].IsAvailable) {
				Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(this.ProcessStoves[i].RecipeId);
				int cookingTime = recipe.CookingTime;
				if(this.ProcessStoves[i].CookingTime > 0) {
					cookingTime = this.ProcessStoves[i].CookingTime;
				}
				this.OnCookingStarted(i,cookingTime,this.ProcessStoves[i]);
			}
		}
		for(int i=0;i<this.OtherStoves.Length;i++){
			if(!this.OtherStoves[i].IsAvailable) {
				Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(this.OtherStoves[i].RecipeId);
				int cookingTime = recipe.CookingTime;
				if(this.OtherStoves[i].CookingTime > 0) {
					cookingTime = this.OtherStoves[i].CookingTime;
				}
				this.OnCookingStarted(i,cookingTime,this.OtherStoves[i]);
			}
		}
	}

	//tipe memasak , 0 = rebus - 1 = masak - 2 = proses - 3 = lainnya
	public bool Cook(int recipeId,int stoveIndex,int type) {
		if(type == Recipe.RecipeType.Boil) {
			if(!BoilStoves[stoveIndex].IsAvailable) {
				return false;
			}
		} else if(type == Recipe.RecipeType.Cook) {
			if(!CookStoves[stoveIndex].IsAvailable) {
				return false;
			}
		} else if(type == Recipe.RecipeType.Process) {
			if(!ProcessStoves[stoveIndex].IsAvailable) {
				return false;
			}
		} else if(type == Recipe.RecipeType.Other) {
			if(!OtherStoves[stoveIndex].IsAvailable) {
				return false;
			}
		}
		PlayerDataController playerData = PlayerDataController.Instance;
		Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(recipeId);
		// All ingredients are checked before any are removed, so a failure leaves the inventory
		// untouched. Example: a recipe needs A×2 and B×1, and the player has A=3 and B=0; the
		// method returns false with A still at 3.
		for(int i=0;i<recipe.IngredientIds.Length;i++) {
			int qty = playerData.Inventory.GetIngredientQty(recipe.IngredientIds[i]);
			if(qty < recipe.IngredientQty[i]) {
				return false;
			}
		}

		for(int i=0;i<recipe.IngredientIds.Length;i++) {
			playerData.Inventory.RemoveIngredient(recipe.IngredientIds[i],recipe.IngredientQty[i]);
		}

		float chance = UnityEngine.Random.Range(0f,1f);
		bool ads = false;

		// Timestamps are whole seconds since 2000-01-01 UTC, cast to int. Every StartTime and
		// LastClick comparison uses this scale.
		System.TimeSpan t = (DateTime.UtcNow - new DateTime(2000,1,1));
		Stove stove = new Stove();
		if(type == Recipe.RecipeType.Boil) {
			SetStove(BoilStoves[stoveIndex],t,recipeId,ads,recipe);
			stove = BoilStoves[stoveIndex];
		} else if(type == Recipe.RecipeType.Cook) {
			SetStove(CookStoves[stoveIndex],t,recipeId,ads,recipe);
			stove = CookStoves[stoveIndex];
		} else if(type == Recipe.RecipeType.Process) {
			SetStove(ProcessStoves[stoveIndex],t,recipeId,ads,recipe);
			stove = ProcessStoves[stoveIndex];
		} else if(type == Recipe.RecipeType.Other) {
			SetStove(OtherStoves[stoveIndex],t,recipeId,ads,recipe);
			stove = OtherStoves[stoveIndex];
		}
		// Keeps StartTime from falling before the stove's last collection time. Example: StartTime
		// 1000 and LastClick 1200 give StartTime 1200; StartTime 1300 and LastClick 1200 set
		// LastClick to 1300.
		if(stove.StartTime < stove.LastClick) {
			stove.StartTime = stove.LastClick;
		} else {
			stove.LastClick = stove.StartTime;
		}
		if(stove.RecipeId != -1) {
			// Refreshes mr_is_cooking and mr_cooking_longest so they cover the stove that just
			// started.
			this.GetLongestCookingTime();
			this.OnCookingStarted(stoveIndex,stove.CookingTime,stove);
		}
		this.Save();
		
		playerData.Achievement.AddAchievement(PlayerAchievement.AchievementType.DishMade,1);
		return true;
	}

	/// <summary>
	/// Marks the stove busy and stamps it with the start time and recipe. It stores a cooking time
	/// shortened by the player's CookingTime aura. Example: 100 s at effect 0.25 gives 75 s, and 99
	/// s gives (int)74.25 = 74 s.
	/// </summary>
	void SetStove(Stove stove,TimeSpan time,int recipeId,bool adsAvailable,Recipe dish){
		stove.IsAvailable = false;
		stove.StartTime = (int)time.TotalSeconds;
		stove.RecipeId = recipeId;
		stove.AdsAvailable = adsAvailable;
		float effect = PlayerDataController.Instance.GetEffectAura(TailorList.TailorType.CookingTime);
		if(effect > 0) {
			int cookTime = dish.CookingTime;
			cookTime = (int)(cookTime - (cookTime * effect));
			stove.CookingTime = cookTime;
		}else{
			stove.CookingTime = dish.CookingTime;
		}
			
	}

	/// <summary>
	/// Works like Cook, except that a shortage never blocks cooking. Each ingredient loses what the
	/// recipe asks for, or everything the player holds if that is less. AdsAvailable is always
	/// false here.
	/// </summary>
	public bool ForceCook(int recipeId,int stoveIndex,int type) {
		if(type == Recipe.RecipeType.Boil) {
			if(!BoilStoves[stoveIndex].IsAvailable) {
				return false;
			}
		} else if(type == Recipe.RecipeType.Cook) {
			if(!CookStoves[stoveIndex].IsAvailable) {
				return false;
			}
		} else if(type == Recipe.RecipeType.Process) {
			if(!ProcessStoves[stoveIndex].IsAvailable) {
				return false;
			}
		} else if(type == Recipe.RecipeType.Other) {
			if(!OtherStoves[stoveIndex].IsAvailable) {
				return false;
			}
		}
		PlayerDataController playerData = PlayerDataController.Instance;
		Recipe recipe = GameDataInitiator.Instance.RecipesList.GetRecipe(recipeId);
		for(int i=0;i<recipe.IngredientIds.Length;i++) {
			int qty = playerData.Inventory.GetIngredientQty(recipe.IngredientIds[i]);
			if(qty < recipe.IngredientQty[i]) {
				// Example: the recipe needs 5, the player holds 2, and those 2 are removed. With 0
				// held, nothing is removed for that ingredient.
				if(qty > 0) {
					playerData.Inventory.RemoveIngredient(recipe.IngredientIds[i],qty);
				}
			} else {
				playerData.Inventory.RemoveIngredient(recipe.IngredientIds[i],recipe.IngredientQty[i]);
			}
		}
		
		System.TimeSpan t = (DateTime.UtcNow - new DateTime(2000,1,1));
		Stove stove = new Stove();
		if(type == Recipe.RecipeType.Boil) {
			SetStove(BoilStoves[stoveIndex],t,recipeId,false,recipe);
			stove = BoilStoves[stoveIndex];
		} else if(type == Recipe.RecipeType.Cook) {
			SetStove(CookStoves[stoveIndex],t,recipeId,false,recipe);
			stove = CookStoves[stoveIndex];
		} else if(type == Recipe.RecipeType.Process) {
			SetStove(ProcessStoves[stoveIndex],t,recipeId,false,recipe);
			stove = ProcessStoves[stoveIndex];
		} else if(type == Recipe.RecipeType.Other) {
			SetStove(OtherStoves[stoveIndex],t,recipeId,false,recipe);
			stove = OtherStoves[stoveIndex];
		}
		if(stove.StartTime < stove.LastClick) {
			stove.StartTime = stove.LastClick;
		} else {
			stove.LastClick = stove.StartTime;
		}
		if(stove.RecipeId != -1) {
			this.GetLongestCookingTime();
			this.OnCookingStarted(stoveIndex,stove.CookingTime,stove);
		}
		this.Save();
		playerData.Achievement.AddAchievement(PlayerAchievement.AchievementType.DishMade,1);
		return true;
	}
	
	
	//tipe serving, 0 = rebus - 1 = masak - 2 = proses - 3 = lainnya
	public int GetFood(int index,int type){
		Stove stove = null;
		if(type == Recipe.RecipeType.Boil) {
			if(this.BoilStoves[index].RecipeId < 0) {
				Debug.Log("Recipe not set in boil stoves");
				return -1;
			}
			stove = this.BoilStoves[index];
		} else if(type == Recipe.RecipeType.Cook) {
			if(this.CookStoves[index].RecipeId < 0) {
				Debug.Log("Recipe not set in cook stoves");
				return -1;
			}
			stove = this.CookStoves[index];
		} else if(type == Recipe.RecipeType.Process) {
			if(this.ProcessStoves[index].RecipeId < 0) {
				Debug.Log("Recipe not set in cook stoves");
				return -1;
			}
			stove = this.ProcessStoves[index];
		} else if(type == Recipe.RecipeType.Other) {
			if(this.OtherStoves[index].RecipeId < 0) {
				Debug.Log("Recipe not set in cook stoves");
				return -1;
			}
			stove = this.OtherStoves[index];
		}
		
		// Indexes RecipesList.Recipes directly by RecipeId. Cook and Refresh look the recipe up
		// through GetRecipe instead.
		Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[stove.RecipeId];
		int t = (int)(DateTime.UtcNow - new DateTime(2000,1,1)).TotalSeconds;
		// A StartTime of 0 means the stove was never started, and an available stove's dish was
		// already collected, so nothing is collected and -1 is returned.
		if(stove.StartTime != 0 && !stove.IsAvailable) {
			int cookingTime = recipe.CookingTime;
			if(stove.CookingTime > 0) {
				cookingTime = stove.CookingTime;
			}
			// The check is inclusive. Example: StartTime 1000 with a 300 s cook is not ready at
			// 1299 and is collected at 1300.
			if(t - stove.StartTime >= cookingTime) {
				stove.IsAvailable = true;
				PlayerDataController.Instance.Inventory.AddIngredient(GameDataInitiator.Instance.RecipesList.Recipes[stove.RecipeId].FoodResultId,1);
				if(type == Recipe.RecipeType.Boil) {
					this.BoilStoves[index] = stove;
				} else if(type == Recipe.RecipeType.Cook) {
					this.CookStoves[index] = stove;
				} else if(type == Recipe.RecipeType.Process) {
					this.ProcessStoves[index] = stove;
				} else if(type == Recipe.RecipeType.Other) {
					this.OtherStoves[index] = stove;
				}
				stove.LastClick = t;
				this.Save();
				// Clears mr_is_cooking if this was the last busy stove; otherwise it recomputes
				// the longest remaining time.
				this.CheckRemainingCooking();
				// RecipeId is left set after collection, so the freed stove still reports its last
				// recipe.
				return stove.RecipeId;
			}
		} 
		return -1;
	}
	
	/// <summary>
	/// Grows the chosen array by one. Existing stoves are copied over in order and a fresh stove
	/// fills the new last slot, so the count and the array length stay equal. An unknown type
	/// changes nothing and does not save.
	/// </summary>
	public void AddStoveQuantity(int type) {
		if(type == Recipe.RecipeType.Boil) {
			BoilQuantity++;
			Stove[] stoves = new Stove[BoilQuantity];
			BoilStoves.CopyTo(stoves,0);
			BoilStoves = stoves;
			BoilStoves[BoilQuantity -1] = new Stove();
			this.Save();
		} else if(type == Recipe.RecipeType.Cook) {
			CookQuantity++;
			Stove[] stoves = new Stove[CookQuantity];
			CookStoves.CopyTo(stoves,0);
			CookStoves = stoves;
			CookStoves[CookQuantity -1] = new Stove();
			this.Save();
		} else if(type == Recipe.RecipeType.Process) {
			ProcessQuantity++;
			Stove[] stoves = new Stove[ProcessQuantity];
			ProcessStoves.CopyTo(stoves,0);
			ProcessStoves = stoves;
			ProcessStoves[ProcessQuantity -1] = new Stove();
			this.Save();
		} else if(type == Recipe.RecipeType.Other) {
			OtherQuantity++;
			Stove[] stoves = new Stove[OtherQuantity];
			OtherStoves.CopyTo(stoves,0);
			OtherStoves = stoves;
			OtherStoves[OtherQuantity -1] = new Stove();
			this.Save();
		}
	}
	
	/// <summary>
	/// A StartTime of 1 is nonzero, so GetFood does not treat the stove as never started. The
	/// elapsed time then exceeds any cooking time, so the next GetFood collects the dish.
	/// </summary>
	public void InstantFinish(int index,int type) {
		if(type == Recipe.RecipeType.Boil) {
			BoilStoves[index].StartTime = 1;
		} else if(type == Recipe.RecipeType.Cook) {
			CookStoves[index].StartTime = 1;
		} else if(type == Recipe.RecipeType.Process) {
			ProcessStoves[index].StartTime = 1;
		} else if(type == Recipe.RecipeType.Other) {
			OtherStoves[index].StartTime = 1;
		}
		this.Save();
	}

	/// <summary>
	/// Reports whether the stove is free. An unknown type returns false.
	/// </summary>
	public bool CheckStove(int index,int type) {
		if(type == Recipe.RecipeType.Boil) {
			return BoilStoves[index].IsAvailable;
		} else if(type == Recipe.RecipeType.Cook) {
			return CookStoves[index].IsAvailable;
		} else if(type == Recipe.RecipeType.Process) {
			return ProcessStoves[index].IsAvailable;
		} else if(type == Recipe.RecipeType.Other) {
			return OtherStoves[index].IsAvailable;
		}
		return false;
	}

	/// <summary>
	/// Mencari masakan yang paling pertama selesai
	/// </summary>
	public FastestCookingTime CheckEarliestCookingTime() {
		// Finds the busy stove with the soonest finish time (StartTime plus cooking time). It
		// returns that stove's recipe id, cooking time and start time. If no stove is busy,
		// IsCooking is false and the other fields keep their defaults.
		FastestCookingTime fastest = new FastestCookingTime();
		int time;
		// The starting bound is the number of seconds from 2000 to 2050 on the same scale. Any
		// real finish time below it replaces it, and a finish at or past it is never chosen.
		TimeSpan t = new DateTime(2050,1,1) - new DateTime(2000,1,1);
		time = (int)t.TotalSeconds;
		int earliestStart = 0;
		bool isCook = false;
		for(int i=0;i<this.BoilStoves.Length;i++){
			if(!this.BoilStoves[i].IsAvailable) {
				isCook = true;
				Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[this.BoilStoves[i].RecipeId];
				int cookingTime = recipe.CookingTime;
				if(this.BoilStoves[i].CookingTime > 0) {
					cookingTime = this.BoilStoves[i].CookingTime;
				}

				int cookTime = this.BoilStoves[i].StartTime + cookingTime;
				// A strict comparison means the first stove found wins a tie, searching boil,
				// cook, process and then other. Example: A finishes at 1000+300=1300 and B at
				// 1100+100=1200, so B is chosen with EarliestStartTime 1100.
				if(cookTime < time) {
					time = cookTime;
					fastest.RecipeId = recipe.Id;
					fastest.CookingTime = cookingTime;
					earliestStart = this.BoilStoves[i].StartTime;
				}
			}
		}

		for(int i=0;i<this.CookStoves.Length;i++){
			if(!this.CookStoves[i].IsAvailable) {
				isCook = true;
				Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[this.CookStoves[i].RecipeId];
				int cookingTime = recipe.CookingTime;
				if(this.CookStoves[i].CookingTime > 0) {
					cookingTime = this.CookStoves[i].CookingTime;
				}
				
				int cookTime = this.CookStoves[i].StartTime + cookingTime;
				if(cookTime < time) {
					time = cookTime;
					fastest.RecipeId = recipe.Id;
					fastest.CookingTime = cookingTime;
					earliestStart = this.CookStoves[i].StartTime;
				}
			}
		}
		
		for(int i=0;i<this.ProcessStoves.Length;i++){
			if(!this.ProcessStoves[i].IsAvailable) {
				isCook = true;
				Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[this.ProcessStoves[i].RecipeId];
				int cookingTime = recipe.CookingTime;
				if(this.ProcessStoves[i].CookingTime > 0) {
					cookingTime = this.ProcessStoves[i].CookingTime;
				}
				
				int cookTime = this.ProcessStoves[i].StartTime + cookingTime;
				if(cookTime < time) {
					time = cookTime;
					fastest.RecipeId = recipe.Id;
					fastest.CookingTime = cookingTime;
					earliestStart = this.ProcessStoves[i].StartTime;
				}
			}
		}
		
		for(int i=0;i<this.OtherStoves.Length;i++){
			if(!this.OtherStoves[i].IsAvailable) {
				isCook = true;
				Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[this.OtherStoves[i].RecipeId];
				int cookingTime = recipe.CookingTime;
				if(this.OtherStoves[i].CookingTime > 0) {
					cookingTime = this.OtherStoves[i].CookingTime;
				}	
				int cookTime = this.OtherStoves[i].StartTime + cookingTime;
				if(cookTime < time) {
					time = cookTime;
					fastest.RecipeId = recipe.Id;
					fastest.CookingTime = cookingTime;
					earliestStart = this.OtherStoves[i].StartTime;
				}
			}
		}

		fastest.IsCooking = isCook;

		if(fastest.IsCooking) {
			Recipe resultt = GameDataInitiator.Instance.RecipesList.GetRecipe(fastest.RecipeId);
			fastest.EarliestStartTime = earliestStart;
		}

		return fastest;
	}

	/// <summary>
	/// Despite the name, nothing is returned. It stores the seconds left until the last busy stove
	/// finishes and sets mr_is_cooking to 1. Example: latest finish 5000 at now 4800 stores 200.
	/// When everything has already finished, mr_is_cooking goes back to 0.
	/// </summary>
	public void GetLongestCookingTime() {
		// Starts at 0 and keeps the largest finish time through strict greater-than comparisons.
		int time = 0;
		int earliestStart = 0;
		bool isCook = false;
		for(int i=0;i<this.BoilStoves.Length;i++){
			if(!this.BoilStoves[i].IsAvailable) {
				isCook = true;
				Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[this.BoilStoves[i].RecipeId];
				int cookingTime = recipe.CookingTime;
				if(this.BoilStoves[i].CookingTime > 0) {
					cookingTime = this.BoilStoves[i].CookingTime;
				}
				
				int cookTime = this.BoilStoves[i].StartTime + cookingTime;
				if(cookTime > time) {
					time = cookTime;
					earliestStart = this.BoilStoves[i].StartTime;
				}
			}
		}
		
		for(int i=0;i<this.CookStoves.Length;i++){
			if(!this.CookStoves[i].IsAvailable) {
				isCook = true;
				Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[this.CookStoves[i].RecipeId];
				int cookingTime = recipe.CookingTime;
				if(this.CookStoves[i].CookingTime > 0) {
					cookingTime = this.CookStoves[i].CookingTime;
				}
				
				int cookTime = this.CookStoves[i].StartTime + cookingTime;
				if(cookTime > time) {
					time = cookTime;
					earliestStart = this.CookStoves[i].StartTime;
				}
			}
		}
		
		for(int i=0;i<this.ProcessStoves.Length;i++){
			if(!this.ProcessStoves[i].IsAvailable) {
				isCook = true;
				Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[this.ProcessStoves[i].RecipeId];
				int cookingTime = recipe.CookingTime;
				if(this.ProcessStoves[i].CookingTime > 0) {
					cookingTime = this.ProcessStoves[i].CookingTime;
				}
				
				int cookTime = this.ProcessStoves[i].StartTime + cookingTime;
				if(cookTime > time) {
					time = cookTime;
					earliestStart = this.ProcessStoves[i].StartTime;
				}
			}
		}
		
		for(int i=0;i<this.OtherStoves.Length;i++){
			if(!this.OtherStoves[i].IsAvailable) {
				isCook = true;
				Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes[this.OtherStoves[i].RecipeId];
				int cookingTime = recipe.CookingTime;
				if(this.OtherStoves[i].CookingTime > 0) {
					cookingTime = this.OtherStoves[i].CookingTime;
				}	
				int cookTime = this.OtherStoves[i].StartTime + cookingTime;
				if(cookTime > time) {
					time = cookTime;
					earliestStart = this.OtherStoves[i].StartTime;
				}
			}
		}

		// When no stove is busy, neither key is written. mr_cooking_longest is only updated while
		// time remains, so it can hold an older value after mr_is_cooking drops to 0.
		if(isCook) {
			System.TimeSpan t = (DateTime.UtcNow - new DateTime(2000,1,1));
			int secondsLeft = time - (int)t.TotalSeconds;
			if(secondsLeft > 0) {
				LocalStorageRepository.SetInt("mr_is_cooking",1);
				LocalStorageRepository.SetInt("mr_cooking_longest",secondsLeft);
			} else {
				LocalStorageRepository.SetInt("mr_is_cooking",0);
			}
		}

	}

	/// <summary>
	/// Each break leaves only its own loop, so all four groups are still scanned. The result
	/// decides whether to clear mr_is_cooking or to hand off to GetLongestCookingTime.
	/// </summary>
	public void CheckRemainingCooking() {
		bool isCooking = false;
		for(int i=0;i<this.BoilStoves.Length;i++){
			if(!this.BoilStoves[i].IsAvailable) {
				isCooking = true;
				break;
			}
		}
		for(int i=0;i<this.CookStoves.Length;i++){
			if(!this.CookStoves[i].IsAvailable) {
				isCooking = true;
				break;
			}
		}
		for(int i=0;i<this.ProcessStoves.Length;i++){
			if(!this.ProcessStoves[i].IsAvailable) {
				isCooking = true;
				break;
			}
		}
		for(int i=0;i<this.OtherStoves.Length;i++){
			if(!this.OtherStoves[i].IsAvailable) {
				isCooking = true;
				break;
			}
		}
		if(!isCooking) {
			LocalStorageRepository.SetInt("mr_is_cooking",0);
		} else {
			this.GetLongestCookingTime();
		}
	}

	//type 0 = boilstoves - 1 = cookstoves - 2 = processmachines - 3 = others	
	public int SearchEmptyStoves(int type) {
		if(type == Recipe.RecipeType.Boil) {
			for(int i=0;i<this.BoilStoves.Length;i++){
				if(this.BoilStoves[i].IsAvailable) {
					return i;
				}
			}
		}else if(type == Recipe.RecipeType.Cook) {
			for(int i=0;i<this.CookStoves.Length;i++){
				if(this.CookStoves[i].IsAvailable) {
					return i;
				}
			}
		}else if(type == Recipe.RecipeType.Process) {
			for(int i=0;i<this.ProcessStoves.Length;i++){
				if(this.ProcessStoves[i].IsAvailable) {
					return i;
				}
			}
		}else {
			for(int i=0;i<this.OtherStoves.Length;i++){
				if(this.OtherStoves[i].IsAvailable) {
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Writes the whole object as JSON under the same key that Init reads back.
	/// </summary>
	public void Save(){
		string kitchenDatas = JsonUtility.ToJson(this);
		LocalStorageRepository.SetString("mr_kitchen_stoves",kitchenDatas);
	}

	


	
}
