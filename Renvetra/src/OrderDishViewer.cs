/*
 * Shows one ingredient line of an order: icon, name, owned-versus-needed count and a check mark.
 * ChangeAssets sets the visuals and hands the numbers to SetQuantity, which caches them.
 * CheckIngredient later compares the cached need against a fresh inventory read.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderDishViewer : MonoBehaviour 
{
	public Image FoodIcon;
	public Text FoodName;
	public Text FoodQuantity;
	public GameObject Checklist;

	private int _ingredientId = -1;
	private int _stock = -1;
	private int _neededQty = -1;

	/// <summary>
	/// To change assets based on data
	/// </summary>
	public void ChangeAssets(int ingredientId, Sprite icon, string name, int stock, int qty)
	{
		FoodIcon.sprite = icon;
		FoodName.text = name;

		SetQuantity (ingredientId, stock, qty);
	}

	/// <summary>
	/// To set quantity visuals
	/// </summary>
	public void SetQuantity(int ingredientId, int stock, int qty)
	{
		_ingredientId = ingredientId;
		_stock = stock;
		_neededQty = qty;

		// For example, stock 2 and qty 3 give a red "2" then "/3" with the check mark hidden,
		// while stock 3 and qty 3 give "3/3" with the check mark shown.
		if (stock >= qty) 
		{
			FoodQuantity.text = stock + "/" + qty;
		}
		else 
		{
			FoodQuantity.text = "<color=#ff0000ff>" + stock + "</color>" + "/" + qty ;
		}

		if (stock >= qty) 
		{
			Checklist.SetActive (true);
		} 
		else 
		{
			Checklist.SetActive (false);
		}
	}

	/// <summary>
	/// To check if stock is sufficient
	/// </summary>
	public bool CheckIngredient()
	{
		// Reads current inventory instead of the cached _stock, so the result reflects changes
		// made since the last SetQuantity.
		int stock = PlayerDataController.Instance.Inventory.GetIngredientQty (_ingredientId);
		if (stock >= _neededQty) 
		{
			return true;
		}

		return false;
	}

	public string GetIngredientDebug()
	{
		return "ID: " + _ingredientId + " stock: " + PlayerDataController.Instance.Inventory.GetIngredientQty(_ingredientId)
			+ " needed: " + _neededQty;
	}

	public void DisableView()
	{
		FoodIcon.sprite = null;
		FoodName.text = string.Empty;
		FoodQuantity.text = string.Empty;
	}

	#region ClearData
	/// <summary>
	/// Resets the cached values to -1 and clears the texts but leaves the icon, unlike DisableView.
	/// </summary>
	public void ClearId()
	{
		_ingredientId = -1;
		_stock = -1;
		_neededQty = -1;

		FoodName.text = string.Empty;
		FoodQuantity.text = string.Empty;
	}
	#endregion

}
