/*
 * Prices and performs premium-currency purchases: more inventory slots, more stoves of the
 * selected type, instantly finishing a cooking stove, and cooking a recipe with its missing
 * ingredients paid for. Each Calculate method derives a price from state held by the
 * PlayerDataController, KitchenController and GameDataInitiator singletons. Its Buy counterpart
 * checks PremiumMoney, applies the change, deducts the price and sends an analytics event. The
 * stove and finish purchases read the kitchen's current selection, so that selection must be set
 * before they are called.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class InventoryShop
{
	/// <summary>
	/// AddInvSlotPrice is the step added per block already owned, and InventorySlotQty is both the
	/// block size bought at once and the divisor in the price and cap math.
	/// </summary>
	public ObscuredInt AddInvSlotPrice = 10;
	public ObscuredInt InventorySlotPrice;
	public ObscuredInt StoveSlotPrice;
	public ObscuredInt InventorySlotQty = 12;
	public ObscuredInt VeggiePrice = 1;
	public ObscuredInt MeatPrice = 2;
	public ObscuredInt DishPrice = 8;
	public ObscuredInt BaseFinishDiamond;

	public bool IsPurchaseInventory {
		get {
			return PlayerDataController.Instance.Inventory.HasBoughtInventory;
		}
	}

	public bool BuySlot ()
	{
		ObscuredInt price = CalculateInventory ();

		// Buying is allowed while IngredientSlot is at most 15 blocks (180 slots with the default
		// of 12), so a player at exactly 180 can still buy one more block.
		if (PlayerDataController.Instance.Inventory.IngredientSlot <= InventorySlotQty * 15 && PlayerDataController.Instance.PlayerData.PremiumMoney >= price) {
			PlayerDataController.Instance.Inventory.AddIngredientSlot (InventorySlotQty);
			PlayerDataController.Instance.PlayerData.AddPremiumMoney (-price);
			MyAnalytics.Instance.SendExpandInventory (PlayerDataController.Instance.Inventory.IngredientSlot);
			return true;
		}
		return false;
	}

	public ObscuredInt CalculateInventory ()
	{
		ObscuredInt inventorySlot = PlayerDataController.Instance.Inventory.IngredientSlot;
		// Example with 36 slots and a block size of 12: counter is 3, so the price is
		// InventorySlotPrice + 2 * AddInvSlotPrice (+20 at the default of 10). Under 12 slots,
		// counter is raised to 1, which gives the base price.
		ObscuredInt counter = inventorySlot / InventorySlotQty;
		if (counter - 1 < 0)
			counter = 1;

		return InventorySlotPrice + ((counter - 1) * AddInvSlotPrice);
	}

	public ObscuredInt CalculateStoves ()
	{
		ObscuredInt stoveType = KitchenController.Instance.GetStoveType ();
		int quatity = 0;
		if (stoveType == Recipe.RecipeType.Boil) {
			quatity = KitchenController.Instance.MyKitchen.BoilQuantity;
		} else if (stoveType == Recipe.RecipeType.Cook) {
			quatity = KitchenController.Instance.MyKitchen.CookQuantity;
		} else if (stoveType == Recipe.RecipeType.Process) {
			quatity = KitchenController.Instance.MyKitchen.ProcessQuantity;
		} else if (stoveType == Recipe.RecipeType.Other) {
			quatity = KitchenController.Instance.MyKitchen.OtherQuantity;
		}

		// The first three stoves of a type don't raise the price. For example, 5 stoves give
		// counter 2 and a price of 3 * StoveSlotPrice. An unmatched stove type leaves quantity at
		// 0 and the base price.
		ObscuredInt counter = quatity - 3;
		if (counter < 0)
			counter = 0;

		return StoveSlotPrice + (StoveSlotPrice * counter);
	}

	public bool BuyBoilStoveSlot ()
	{
		int stoveType = KitchenController.Instance.GetStoveType ();
		ObscuredInt price = CalculateStoves ();
		// The charge is capped at 100 here, while CalculateStoves returns the uncapped value.
		if (price > 100) {
			price = 100;
		}

		if (PlayerDataController.Instance.PlayerData.PremiumMoney >= price) {
			if (stoveType == Recipe.RecipeType.Boil) {
				KitchenController.Instance.MyKitchen.AddStoveQuantity (stoveType);
			} else if (stoveType == Recipe.RecipeType.Cook) {
				KitchenController.Instance.MyKitchen.AddStoveQuantity (stoveType);
			} else if (stoveType == Recipe.RecipeType.Process) {
				KitchenController.Instance.MyKitchen.AddStoveQuantity (stoveType);
			} else if (stoveType == Recipe.RecipeType.Other) {
				KitchenController.Instance.MyKitchen.AddStoveQuantity (stoveType);
			}

			PlayerDataController.Instance.PlayerData.AddPremiumMoney (-price);
			int currentStove = 0;
			if (stoveType == Recipe.RecipeType.Boil) {
				currentStove = KitchenController.Instance.MyKitchen.BoilQuantity;
			} else if (stoveType == Recipe.RecipeType.Cook) {
				currentStove = KitchenController.Instance.MyKitchen.CookQuantity;
			} else if (stoveType == Recipe.RecipeType.Process) {
				currentStove = KitchenController.Instance.MyKitchen.ProcessQuantity;
			} else if (stoveType == Recipe.RecipeType.Other) {
				currentStove = KitchenController.Instance.MyKitchen.OtherQuantity;
			}

			// The quantity is read after AddStoveQuantity, and the value sent is that count minus
			// one.
			MyAnalytics.Instance.SendExpandStove (stoveType, currentStove - 1);

			return true;
		}

		return false;

	}

	public int CalculateDiamond ()
	{
		// Reads the start time, recipe and cooking time from the stove picked by the finish
		// selection. If the type matches no branch, recipeId stays -1 and the method returns -1.
		int finishIndex = KitchenController.Instance.GetFinishIndex ();
		int finishType = KitchenController.Instance.GetFinishType ();

		int startTime = 0;
		int recipeId = -1;
		ObscuredInt cookTime = 0;
		if (finishType == Recipe.RecipeType.Boil) {
			startTime = KitchenController.Instance.MyKitchen.BoilStoves [finishIndex].StartTime;
			recipeId = KitchenController.Instance.MyKitchen.BoilStoves [finishIndex].RecipeId;  
			cookTime = KitchenController.Instance.MyKitchen.BoilStoves [finishIndex].CookingTime;
		} else if (finishType == Recipe.RecipeType.Cook) {
			startTime = KitchenController.Instance.MyKitchen.CookStoves [finishIndex].StartTime;
			recipeId = KitchenController.Instance.MyKitchen.CookStoves [finishIndex].RecipeId; 
			cookTime = KitchenController.Instance.MyKitchen.CookStoves [finishIndex].CookingTime;
		} else if (finishType == Recipe.RecipeType.Process) {
			startTime = KitchenController.Instance.MyKitchen.ProcessStoves [finishIndex].StartTime;
			recipeId = KitchenController.Instance.MyKitchen.ProcessStoves [finishIndex].RecipeId; 
			cookTime = KitchenController.Instance.MyKitchen.ProcessStoves [finishIndex].CookingTime;
		} else if (finishType == Recipe.RecipeType.Other) {
			startTime = KitchenController.Instance.MyKitchen.OtherStoves [finishIndex].StartTime;
			recipeId = KitchenController.Instance.MyKitchen.OtherStoves [finishIndex].RecipeId; 
			cookTime = KitchenController.Instance.MyKitchen.OtherStoves [finishIndex].CookingTime;
		}


		if (!GameDataInitiator.Instance.RecipesList.Recipes.ContainsKey (recipeId))
			return -1;

		Recipe recipe = GameDataInitiator.Instance.RecipesList.Recipes [recipeId];

		// now is whole seconds since a fixed UTC epoch. remainingTime compares it against the
		// stove's StartTime and CookingTime.
		int now = (int)(System.DateTime.UtcNow - new System.DateTime (2000, 1, 1)).TotalSeconds;
		int remainingTime = cookTime - (now - startTime);
		// Each full 10 minutes left adds one diamond: 1500 seconds remaining gives 1500 / 600 = 2,
		// so the price is BaseFinishDiamond + 2. Under 600 seconds, including already overdue,
		// costs the base price.
		if (remainingTime < 600) //10 minutes
			return BaseFinishDiamond;
		else {

			int modTime = remainingTime / 600;
			 
			return BaseFinishDiamond + modTime;
		}
	}

	public bool BuyFinishCook ()
	{
		ObscuredInt priceDiamond = CalculateDiamond ();
		// -1 means the stove's recipe wasn't found, so nothing is bought.
		if (priceDiamond == -1)
			return false;
		
		if (PlayerDataController.Instance.PlayerData.PremiumMoney >= priceDiamond) {
			KitchenController.Instance.FinishCooking ();
			PlayerDataController.Instance.PlayerData.AddPremiumMoney (-priceDiamond);

			// The recipe id for analytics is read from the finish selection after FinishCooking
			// has run.
			int finishIndex = KitchenController.Instance.GetFinishIndex ();
			int finishType = KitchenController.Instance.GetFinishType ();
			int recipeId = -1;
			if (finishType == Recipe.RecipeType.Boil) {
				recipeId = KitchenController.Instance.MyKitchen.BoilStoves [finishIndex].RecipeId;
			} else if (finishType == Recipe.RecipeType.Cook) {
				recipeId = KitchenController.Instance.MyKitchen.CookStoves [finishIndex].RecipeId; 
			} else if (finishType == Recipe.RecipeType.Process) {
				recipeId = KitchenController.Instance.MyKitchen.ProcessStoves [finishIndex].RecipeId; 
			} else if (finishType == Recipe.RecipeType.Other) {
				recipeId = KitchenController.Instance.MyKitchen.OtherStoves [finishIndex].RecipeId; 
			}

			MyAnalytics.Instance.SendFinishCook (recipeId, priceDiamond);

			return true;
		}

		return false;
	}

	public ObscuredInt CalculateForceCook (int recipeId)
	{
		ObscuredInt priceDiamond = 0;
		Recipe selectedRecipe = GameDataInitiator.Instance.RecipesList.GetRecipe (recipeId);
		if (selectedRecipe == null) {
			//invalid recipe id
			return -1;
		}

		// Only shortfalls are charged. For example, needing 5 of a Static ingredient while holding
		// 2 adds 3 * VeggiePrice = 3. Types other than Static, 1 and COOK_RECIPE add nothing, and
		// a recipe with nothing missing costs 0.
		for (int i = 0; i < selectedRecipe.IngredientIds.Length; i++) {  
			if (PlayerDataController.Instance.Inventory.GetIngredientQty (selectedRecipe.IngredientIds [i]) < selectedRecipe.IngredientQty [i]) {
				int missingQty = selectedRecipe.IngredientQty [i] - PlayerDataController.Instance.Inventory.GetIngredientQty (selectedRecipe.IngredientIds [i]);  
				Ingredient ingredient = GameDataInitiator.Instance.IngredientsList.GetIngredient (selectedRecipe.IngredientIds [i]);
				if (ingredient.Type == IngredientInfo.IngredientType.Static) {
					priceDiamond = priceDiamond + (missingQty * VeggiePrice);
				} else if (ingredient.Type == 1) {
					priceDiamond = priceDiamond + (missingQty * MeatPrice);
				} else if (ingredient.Type == EIngredientType.COOK_RECIPE) {
					priceDiamond = priceDiamond + (missingQty * DishPrice);
				} 
			} 
		}
			
		return priceDiamond;
	}

	public bool BuyForceCook (int recipeId)
	{
		ObscuredInt priceDiamond = CalculateForceCook (recipeId); 
		// -1 marks an unknown recipe id. A price of 0 still goes through and cooks.
		if (priceDiamond == -1)
			return false;
		if (PlayerDataController.Instance.PlayerData.PremiumMoney < priceDiamond) {
			return false;
		}
		Recipe selectedRecipe = GameDataInitiator.Instance.RecipesList.GetRecipe (recipeId);
		// Cooking starts before the diamonds are deducted, and both happen only after the balance
		// check above.
		KitchenController.Instance.ForceCook (recipeId, selectedRecipe.Type);
		PlayerDataController.Instance.PlayerData.AddPremiumMoney (-priceDiamond);
		MyAnalytics.Instance.SendForceCookData (recipeId, priceDiamond);


		return true;
	}

	/// <summary>
	/// Totals the slot-block prices implied by LastIngredientSlot. For example, 72 slots give
	/// lastCounter 6, so i runs 4, 3, 2 and adds InventorySlotPrice plus 2, 3 and 4 times
	/// AddInvSlotPrice, which is 3 * InventorySlotPrice + 90 at the defaults. At 3 blocks or fewer
	/// it returns 0 and leaves the last slot alone; otherwise it passes 120 to
	/// SetLastIngredientSlot before returning.
	/// </summary>
	public ObscuredInt GetDimaondSpent ()
	{
		ObscuredInt spent = 0;
		ObscuredInt lastSlot = PlayerDataController.Instance.Inventory.LastIngredientSlot;
		ObscuredInt lastCounter = lastSlot / InventorySlotQty;
		if (lastCounter <= 3) {
			return 0;
		}

		for (int i = lastCounter - 2; i > 1; --i) {
			spent = spent + (InventorySlotPrice + ((lastCounter - i) * AddInvSlotPrice));
		}

		PlayerDataController.Instance.Inventory.SetLastIngredientSlot (120);
		return spent;
	}




}
