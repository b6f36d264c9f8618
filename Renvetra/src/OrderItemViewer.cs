/*
 * Drives one order card: its customer character, its sliding panel and its complete and hint
 * buttons. Clicks are forwarded through the UnityAction fields, which start as empty delegates so
 * Invoke works with no subscribers. DeactivateButtons(true) sets _isAnimating so DisplayButton
 * does nothing. MoveInCustomer hooks ActivateButtons to the end of the walk-in, which clears the
 * flag and re-evaluates the buttons. MoveOutCustomer plays the happy animation, waits HappyTime,
 * then walks out; DestroyCustomer then unhooks itself, removes the instance and reports Index
 * through OnCustomerFinish.
 */
using System;
using System.Collections;
using Renvetra.Localize;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OrderItemViewer : MonoBehaviour 
{
	public int Index;
	public int OrderId;
	public bool IsMainOrder = false;
	public Text ExpText;
	public Text PriceText;
	public LocalizeLabel OrderName;
	public GameObject CompleteButton;
	public GameObject HintButton;
	public OrderDishViewer[] Foods;
	public GameObject CustomerParent;
	public CustomerAnimator Customer;
	public GameObject MainOrderData;
	public GameObject MainOrderNotifText;
	public GameObject CoinPosition;
	public GameObject ExpPosition;
	public GameObject Panel;

	public RectTransform SpineParent;
	public RectTransform SpineObject;

	private GameObject _customer;
	private bool _isAnimating;

	public UnityAction<int, int> OnOrderClicked = (int index, int orderId) => { };
	public UnityAction<int> OnHintClicked = (int orderId) => { };
	public UnityAction<int> OnCustomerFinish = (int index) => { };

	#region UnityHandle
	public void CompleteOrder()
	{
		OnOrderClicked.Invoke (OrderId, Index);
	}

	public void ShowOrderhint()
	{
		OnHintClicked.Invoke (OrderId);
	}

	public void DisplayButton()
	{
		//if order is animating
		if (_isAnimating) 
		{
			return;
		}


		bool isCompleted = false;

		// The main order is checked without an index; side orders are looked up by this card's
		// Index.
		if (IsMainOrder) 
		{
			isCompleted = OrderController.Instance.MyRestaurant.CheckMainOrder (); 
		} 
		else 
		{
			isCompleted = OrderController.Instance.MyRestaurant.CheckSideOrder (Index);
		}

		// The complete and hint buttons always end up in opposite states here.
		CompleteButton.SetActive (isCompleted);
		HintButton.SetActive (!isCompleted);
	}

	public void DeactivateButtons(bool isDeactivate)
	{
		if (isDeactivate) 
		{
			//prevent re-calculating button logic
			_isAnimating = true;

			//will be enabled after animation done
			if (CompleteButton.activeSelf) 
			{
				CompleteButton.SetActive (false);
			}
			HintButton.SetActive (false);
		} 
		else 
		{
			_isAnimating = false;

			// Turns the hint on first, but DisplayButton may hide it again straight away if the
			// order is already complete.
			HintButton.SetActive (true);
			DisplayButton ();
		}
	}
	#endregion

	#region CustomerHanler
	public void SetCustomerVisual(int customerId)
	{
		if (_customer != null) 
		{
			Destroy (_customer);
		}

		// The prefab path ends with the id, so customerId 3 loads "Customers/UI/Customer 3". The
		// old instance is destroyed first, so each card holds one customer.
		_customer = Instantiate (Resources.Load ("Customers/UI/Customer " + customerId, typeof(GameObject)))
			as GameObject;

		_customer.transform.SetParent (CustomerParent.transform, false);
		Customer = _customer.GetComponent<CustomerAnimator> ();

		// Leaves a new customer with a negative x scale; MoveOut flips it back to positive before
		// walking out.
		if (Customer.gameObject.transform.localScale.x > 0.0f) 
		{
			FlipCustomer ();
		}
	}

	public void MoveOutCustomer()
	{
		Customer.OnMovedOut += DestroyCustomer;
		Customer.AnimateHappy ();

		StartCoroutine (MoveOut ());
	}

	IEnumerator MoveOut()
	{
		yield return new WaitForSeconds (Customer.HappyTime);

		if (Customer.gameObject.transform.localScale.x < 0.0f) 
		{
			FlipCustomer ();
		}

		Customer.AnimateWalkOut ();
		MoveOutPanel ();
	}

	public void MoveInCustomer()
	{
		if (Customer.gameObject.transform.localScale.x > 0.0f) 
		{
			FlipCustomer ();
		}

		// Buttons come back only when the walk-in finishes, through ActivateButtons.
		Customer.OnMovedIn += ActivateButtons;
		Customer.AnimateWalkIn ();

		MoveInPanel ();
	}

	public void DestroyCustomer()
	{
		// Unhooks itself so a later customer on this card does not trigger it twice.
		Customer.OnMovedOut -= DestroyCustomer;

		if (_customer != null) 
		{
			Destroy (_customer);
		}

		OnCustomerFinish.Invoke (Index);
	}

	void ActivateButtons()
	{
		Customer.OnMovedIn -= ActivateButtons;
		DeactivateButtons (false);
	}

	void FlipCustomer()
	{
		var flipped = Customer.gameObject.transform.localScale;
		// Negating the x scale mirrors the sprite, so an x scale of 1 becomes -1.
		flipped.x *= -1.0f;
		Customer.gameObject.transform.localScale = flipped;
	}

	public void MoveOutPanel()
	{
		if (Panel == null)
			return;

		// Slides the panel to local x 1000 over 0.5 seconds; MoveInPanel brings it back to 0 in
		// 0.25 seconds.
		Panel.transform.DOLocalMoveX(1000, 0.5f);
	}

	public void MoveInPanel()
	{
		
		if (Panel == null)
			return;

		Panel.transform.DOLocalMoveX(0, 0.25f);
	}

	#endregion

	#region ClearData
	public void ClearFood()
	{
		for (int i = 0; i < Foods.Length; i++) 
		{
			Foods [i].ClearId ();
		}
	}
	#endregion
}
