/*
 * Holds the tavern's order state: the current main order, a row of random side orders with their
 * customers, and story progress flags, saved as JSON under "mr_resto". Init needs the order and
 * customer lists already loaded, because it restores the saved state and repairs the ids against
 * them. The Check methods compare the inventory against an order's ingredients, and the Complete
 * methods then spend those ingredients, grant exp and money, and advance or regenerate orders.
 */
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class Restaurant {

	
	/// <summary>
	/// Key into MainOrders, advanced by one per completed main order until the list runs out.
	/// </summary>
	public ObscuredInt MainOrderId;
	/// <summary>
	/// Parallel to SideCustomerId: slot i holds a side order id and the customer id chosen for it.
	/// </summary>
	public ObscuredInt[] SideOrderId;
	public int[] SideCustomerId;

	public int CustomerQuantity;
	public bool IsMainFinished;
	public bool IsMainFinished2;
	public bool IsMainTriggered;
	public bool IsMainEnd;
	public bool IsGnomeUnlocked;
	
	public UnityAction<int> OnSideOrderGenerated = (index) => {};
	public UnityAction OnMainOrderCompleted = () => {};

	private bool _isLoaded;
	public bool IsLoaded{
		get{ return _isLoaded; }
	}

	public Restaurant ()
	{
		MainOrderId = 0;
		// Six customers give CustomerQuantity - 1 = 5 side order slots in Init.
		CustomerQuantity = 6;
	}

	public void Init()
	{
		// The default value is this object's own JSON, so a first run keeps the constructor
		// values.
		string savedData = LocalStorageRepository.GetString("mr_resto", JsonUtility.ToJson(this));
		JsonUtility.FromJsonOverwrite(savedData, this);

		// MainOrderId indexes MainOrders as a dictionary key, so ids are taken to run 0..Count-1;
		// past the end, play switches to random repeat main orders. Done before the side orders,
		// whose customers are checked against the main order's.
		if(MainOrderId >= GameDataInitiator.Instance.OrderList.MainOrders.Count){
			IsMainFinished2 = true;
			MainOrderId = Random.Range(0, GameDataInitiator.Instance.OrderList.MainOrders.Count);
		}
		else if(MainOrderId < GameDataInitiator.Instance.OrderList.MainOrders.Count && IsMainFinished && !IsMainFinished2){
			IsMainFinished = false;
			IsMainTriggered = false;
		}

		// Rebuilds every slot when none were saved or when the saved count no longer matches
		// CustomerQuantity.
		if(SideOrderId == null || SideOrderId.Length != CustomerQuantity - 1){
			SideOrderId = new ObscuredInt[CustomerQuantity - 1];
			SideCustomerId = new int[SideOrderId.Length];

			for(int i = 0; i < SideOrderId.Length; i++){
				GenerateSideQuest(i);
			}
		}

		// Replaces any saved id that the current order data no longer lists as a side order.
		for(int i = 0; i < SideOrderId.Length; i++){
			if(!GameDataInitiator.Instance.OrderList.SideOrders.ContainsKey(SideOrderId[i])){
				GenerateSideQuest(i);
			}
		}

		// The gnome unlocks once any main order has been completed or the main list is finished.
		if(MainOrderId > 0 || IsMainFinished || IsMainFinished2){
			IsGnomeUnlocked = true;
		}

		_isLoaded = true;
	}

	public bool CheckMainOrder()
	{	
		Order order = GameDataInitiator.Instance.OrderList.MainOrders[MainOrderId];
		for(int i = 0; i < order.IngredientIds.Length; i++){
			if(PlayerDataController.Instance.Inventory.GetIngredientQty(order.IngredientIds[i]) < order.IngredientQty[i]){
				return false;
			}
		}

		return true; 
	}

	public bool CheckSideOrder(int index)
	{
		Order order = GameDataInitiator.Instance.OrderList.SideOrders[SideOrderId[index]];
		// A main order served but not yet paid in the tavern's end scene keeps its dishes.
		Order main = IsMainEnd ? GameDataInitiator.Instance.OrderList.MainOrders[MainOrderId] : null;
		for(int i = 0; i < order.IngredientIds.Length; i++){
			// IndexOf finds the first main order entry for the same ingredient, and -1 means
			// nothing is reserved. For example, if the side order needs 2 of an ingredient and the
			// kept main order needs 3, the inventory must hold 5.
			int kept = main == null ? -1 : System.Array.IndexOf(main.IngredientIds, order.IngredientIds[i]);
			if(PlayerDataController.Instance.Inventory.GetIngredientQty(order.IngredientIds[i]) < order.IngredientQty[i] + (kept < 0 ? 0 : main.IngredientQty[kept])){
				return false;
			}
		}

		return true; 
	}

	public bool CompleteMainOrder()
	{
		// Captured before the completion changes them, for the analytics call below.
		int oldmainorderid = MainOrderId;
		bool oldisMainFinished = IsMainFinished;

		Order order = GameDataInitiator.Instance.OrderList.MainOrders[MainOrderId];
		if(CheckMainOrder()){
			//add recipe
			if(GameDataInitiator.Instance.RecipesList.Recipes.ContainsKey(order.RecipeRewardId))
			{
				PlayerDataController.Instance.Inventory.AddRecipe(order.RecipeRewardId);
			}
			//reduce ing
			for(int i = 0; i < order.IngredientIds.Length; i++){
				PlayerDataController.Instance.Inventory.RemoveIngredient(order.IngredientIds[i], order.IngredientQty[i]);
			}
			MainOrderId++;
			PlayerDataController.Instance.PlayerData.AddExp(order.Exp);
			PlayerDataController.Instance.PlayerData.AddMoney(order.Price);
			CoinEventController.Instance.OnCoinEarned(order.Price);

			// Once the list is used up, now or earlier, both finished flags stay set and every
			// later main order is drawn at random.
			if(IsMainFinished || IsMainFinished2 || MainOrderId >= GameDataInitiator.Instance.OrderList.MainOrders.Count){
				IsMainFinished = true;
				IsMainFinished2 = true;
				MainOrderId = Random.Range(0, GameDataInitiator.Instance.OrderList.MainOrders.Count);
			}
			
			IsMainTriggered = false;
			OnMainOrderCompleted();
			Save();

			// Only main orders finished during the first pass through the list are reported.
			if(!oldisMainFinished){
				MyAnalytics.Instance.SendMainOrderFinished(oldmainorderid);
			}

			LocalStorageRepository.SetString("mr_analytics_last_order", System.DateTime.UtcNow.ToString());

			return true;
		}
		else{
			return false;
		}
	}

	public bool CompleteSideOrder(int index)
	{
		Order order = GameDataInitiator.Instance.OrderList.SideOrders[SideOrderId[index]];
		if(CheckSideOrder(index)){
			//reduce ing
			for(int i = 0; i < order.IngredientIds.Length; i++){
				PlayerDataController.Instance.Inventory.RemoveIngredient(order.IngredientIds[i], order.IngredientQty[i]);
			}
			PlayerDataController.Instance.PlayerData.AddExp(order.Exp);
			PlayerDataController.Instance.PlayerData.AddMoney(order.Price);
			CoinEventController.Instance.OnCoinEarned(order.Price);
			PlayerDataController.Instance.Achievement.AddAchievement(PlayerAchievement.AchievementType.SubOrder, 1);

			// Refills the slot at once; GenerateSideQuest also saves and raises
			// OnSideOrderGenerated.
			GenerateSideQuest(index);
			return true;
		}
		else{
			return false;
		}
	}

	public void GenerateSideQuest(int index)
	{
		// Draws from 0 up to the combined order count (exclusive) and retries until the id is a
		// side order with MinLevel at most the player's level and its required equipment at level
		// 1 or more.
		int sidequestid = Random.Range(0, GameDataInitiator.Instance.OrderList.SideOrders.Count + GameDataInitiator.Instance.OrderList.MainOrders.Count);
		while (!GameDataInitiator.Instance.OrderList.SideOrders.ContainsKey(sidequestid)
			||
            (GameDataInitiator.Instance.OrderList.GetOrder(sidequestid).MinLevel > PlayerDataController.Instance.PlayerData.Level ||
            PlayerDataController.Instance.PlayerData.GetEquipLevel(GameDataInitiator.Instance.OrderList.SideOrders[sidequestid].EquipIdReq) < 1)
        )
        {
			sidequestid = Random.Range(0, GameDataInitiator.Instance.OrderList.SideOrders.Count + GameDataInitiator.Instance.OrderList.MainOrders.Count);
		}
		SideOrderId[index] = sidequestid;
		// Customer ids start at MainOrders.Count - 1, and the draw repeats until it gives a known
		// customer other than the current main order's.
		int customerId = Random.Range(GameDataInitiator.Instance.OrderList.MainOrders.Count - 1, GameDataInitiator.Instance.GetMaxCustomer());
		Order order = GameDataInitiator.Instance.OrderList.MainOrders[MainOrderId];

		while(!GameDataInitiator.Instance.CustomerList.Customers.ContainsKey(customerId) || customerId == order.CustomerId)
		{
			customerId = Random.Range(GameDataInitiator.Instance.OrderList.MainOrders.Count - 1, GameDataInitiator.Instance.GetMaxCustomer());
		}

		SideCustomerId[index] = customerId;
		Save();

		OnSideOrderGenerated(index);
	}

	public void Save()
	{
		// _isLoaded is private, so JsonUtility does not store it, and IsLoaded becomes true only
		// after Init in this session.
		string data = JsonUtility.ToJson(this);
		LocalStorageRepository.SetString("mr_resto", data);
	}

	/// <summary>
	/// True if the ingredient appears in the main order or in any side order whose id is still in
	/// SideOrders.
	/// </summary>
	public bool HasOrder(int ingredientId)
	{
		Order order = GameDataInitiator.Instance.OrderList.MainOrders[MainOrderId];
		for(int i = 0; i < order.IngredientIds.Length; i++){
			if(order.IngredientIds[i] == ingredientId){
				return true;
			}
		}

		for(int i = 0; i < SideOrderId.Length; i++){
			if(GameDataInitiator.Instance.OrderList.SideOrders.ContainsKey(SideOrderId[i])){
				order = GameDataInitiator.Instance.OrderList.SideOrders[SideOrderId[i]];
				for(int j = 0; j < order.IngredientIds.Length; j++){
					if(order.IngredientIds[j] == ingredientId){
						return true;
					}
				}
			}
		}

		return false;
	}

	public void TriggerMainOrder()
	{
		IsMainTriggered = true;
		Save();
	}

	/// <summary>
	/// Checks the main order first, then each side slot in order, and stops at the first order the
	/// inventory can fill.
	/// </summary>
	public bool HasCompletedOrder()
	{
		bool isCompleted = false;
		isCompleted = CheckOrder(MainOrderId);
		if(!isCompleted)
		{
			for(int i = 0; i < SideOrderId.Length; i++)
			{
				isCompleted = CheckOrder(SideOrderId[i]);
				if(isCompleted)
                {
					return isCompleted;
                }
			}
		}
		return isCompleted;
	}

	/// <summary>
	/// Unlike CheckSideOrder, this reserves nothing for a kept main order, and an order with no
	/// ingredients counts as complete.
	/// </summary>
	private bool CheckOrder(int id)
	{
		Order order = GameDataInitiator.Instance.OrderList.GetOrder(id);
		ObscuredInt[] ingredIds = order.IngredientIds;
		ObscuredInt[] ingredQtys = order.IngredientQty;
		int coveredCount = 0;
		for (int i = 0; i < ingredIds.Length; i++)
		{
			int ingredQty = PlayerDataController.Instance.Inventory.GetIngredientQty(ingredIds[i]);
			if (ingredQty >= ingredQtys[i])
            {
				coveredCount++;
            }
		}
		if (coveredCount == ingredIds.Length)
		{
			return true;
		}
		return false;
	}

	public void SetEnd()
	{
		// Stays set while a served main order waits for the end scene, until TriggerEndScene
		// clears it.
		IsMainEnd = true;
		Save();
	}

	public void TriggerEndScene()
	{
		IsMainEnd = false;
		Save();
	}

	public int GetRecipeGift()
	{
		Order order = GameDataInitiator.Instance.OrderList.MainOrders[MainOrderId];
		// Returns -1 when the reward recipe is already unlocked, and the recipe id otherwise.
		if(PlayerDataController.Instance.Inventory.RecipeUnlock[order.RecipeRewardId])
		{
			return -1;
		}
		return order.RecipeRewardId;
	}
}
