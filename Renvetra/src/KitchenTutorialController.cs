/*
 * Scene singleton that spawns each kitchen tutorial from a Resources prefab under TutorialParent
 * and opens it. Each Load method instantiates the prefab, keeps its component, and starts a
 * coroutine that waits 0.1 s, sets that tutorial's LocalStorageRepository flag to 1 and displays
 * it. IsUIOpened and IsPointer combine the state of whichever tutorials are loaded, so callers can
 * query one place. StartForceServeOrder runs ServeOrder once; it opens the forced order step only
 * on the first order while the first boil stove holds a dish.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;

public class KitchenTutorialController : MonoBehaviour
{
	#region Singleton

	/// <summary>
	/// Logs, but still returns null, when no instance registered in Awake.
	/// </summary>
	public static KitchenTutorialController Instance
	{
		get
		{
			if (_instance == null)
			{
				Debug.Log("Kitchen Tutorial Controller not set");
			}
			return _instance;
		}
	}

	private static KitchenTutorialController _instance;

	#endregion

	public GameObject TutorialParent;

	public CookTutorial CookTutorial;
	public FirstCookTutorial FirstCookTutorial;
	public FairyTutorial OrderTutorial;
	public FairyTutorial BoilTutorial;
	public FairyTutorial GrillTutorial;
	public FairyTutorial ProcessTutorial;
	public FairyTutorial OtherTutorial;

	public UnityAction<int, int> StartForceServeOrder;

	bool _isUIOpened;
	bool _isEventAssigned;

	public bool IsPointer
	{
		// False while no first cook tutorial is loaded.
		get { return FirstCookTutorial != null && FirstCookTutorial.IsPointer; }
	}

	public bool IsUIOpened
	{
		get
		{
			if (CookTutorial != null && CookTutorial.IsUIOpened)
			{
				return true;
			}
			else if (FirstCookTutorial != null && FirstCookTutorial.IsUIOpened)
			{
				return true;
			}
			else if (OrderTutorial != null && OrderTutorial.IsUIOpened)
			{
				return true;
			}
			else if (BoilTutorial != null && BoilTutorial.IsUIOpened)
			{
				return true;
			}
			else if (GrillTutorial != null && GrillTutorial.IsUIOpened)
			{
				return true;
			}
			else if (ProcessTutorial != null && ProcessTutorial.IsUIOpened)
			{
				return true;
			}
			else if (OtherTutorial != null && OtherTutorial.IsUIOpened)
			{
				return true;
			}
			// Falls back to _isUIOpened when no loaded tutorial reports an open UI.
			return _isUIOpened;
		}
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		else
		{
			Debug.Log("Instance already exist, destroying object");
			// Only this component is removed, not its GameObject.
			Destroy(this);
		}

		// Added on each Awake; ServeOrder removes itself the first time it runs.
		StartForceServeOrder += ServeOrder;
	}

	void OnDestroy()
	{
		// The flag is set only after OpenCookTutorial subscribed FinishCooking, so the handler is
		// removed only in that case.
		if (_isEventAssigned)
		{
			if (KitchenController.Instance != null)
			{
				CookTutorial.OnTutorialClosed -= KitchenController.Instance.FinishCooking;
			}
		}
	}

	public void LoadFirstCookTutorial()
	{
		GameObject tutorial = Instantiate(Resources.Load("Tutorial/First Cook Tutorial", typeof(GameObject))) as GameObject;
		tutorial.transform.SetParent(TutorialParent.transform, false);
		FirstCookTutorial = tutorial.GetComponent<FirstCookTutorial>();
		StartCoroutine(OpenFirstCookTutorial());
	}

	IEnumerator OpenFirstCookTutorial()
	{
		// The delay gives the new tutorial's Start time to run; DisplayIntroduction uses the
		// kitchen controller that FirstCookTutorial.Start caches.
		yield return new WaitForSeconds(.1f);

		LocalStorageRepository.SetInt("mr_first_cook_tutorial", 1);
		FirstCookTutorial.DisplayIntroduction();

		// Once LoadOrderTutorial has set OrderTutorial, closing it opens the forced serve step;
		// the OrderTutorial component is fetched from the same object.
		yield return new WaitUntil(() => OrderTutorial != null);

		var orderTutorial = OrderTutorial.GetComponent<OrderTutorial>();
		orderTutorial.OnClose += FirstCookTutorial.DisplayForceServe;
	}

	public void LoadCookTutorial(int stoveIndex, int type)
	{
		GameObject tutorial = Instantiate(Resources.Load("Tutorial/Cook Tutorial", typeof(GameObject))) as GameObject;
		tutorial.transform.SetParent(TutorialParent.transform, false);
		CookTutorial = tutorial.GetComponent<CookTutorial>();
		StartCoroutine(OpenCookTutorial(stoveIndex, type));
	}

	IEnumerator OpenCookTutorial(int stoveIndex, int type)
	{
		yield return new WaitForSeconds(.1f);
		CookTutorial.Assign(stoveIndex, type);
		// FinishCooking runs when the cook tutorial closes; the flag lets OnDestroy undo this.
		CookTutorial.OnTutorialClosed += KitchenController.Instance.FinishCooking;
		_isEventAssigned = true;
		LocalStorageRepository.SetInt("mr_cook_tutorial", 1);
		CookTutorial.DisplayCookPopUp();
	}

	public void LoadOrderTutorial()
	{
		GameObject tutorial = Instantiate(Resources.Load("Tutorial/Order Tutorial", typeof(GameObject))) as GameObject;
		tutorial.transform.SetParent(TutorialParent.transform, false);
		OrderTutorial = tutorial.GetComponent<FairyTutorial>();
		StartCoroutine(OpenOrderTutorial());
	}

	IEnumerator OpenOrderTutorial()
	{
		yield return new WaitForSeconds(.1f);
		LocalStorageRepository.SetInt("mr_order_tutorial", 1);
		OrderTutorial.DisplayFairyPopUp();
	}

	public void LoadBoilTutorial()
	{
		GameObject tutorial = Instantiate(Resources.Load("Tutorial/Boil Tutorial", typeof(GameObject))) as GameObject;
		tutorial.transform.SetParent(TutorialParent.transform, false);
		BoilTutorial = tutorial.GetComponent<FairyTutorial>();
		StartCoroutine(OpenBoilTutorial());
	}

	IEnumerator OpenBoilTutorial()
	{
		yield return new WaitForSeconds(.1f);
		LocalStorageRepository.SetInt("mr_boil_tutorial", 1);
		BoilTutorial.DisplayFairyPopUp();
	}

	public void LoadGrillTutorial()
	{
		GameObject tutorial = Instantiate(Resources.Load("Tutorial/Grill Tutorial", typeof(GameObject))) as GameObject;
		tutorial.transform.SetParent(TutorialParent.transform, false);
		GrillTutorial = tutorial.GetComponent<FairyTutorial>();
		StartCoroutine(OpenGrillTutorial());
	}

	IEnumerator OpenGrillTutorial()
	{
		yield return new WaitForSeconds(.1f);
		LocalStorageRepository.SetInt("mr_grill_tutorial", 1);
		GrillTutorial.DisplayFairyPopUp();
	}

	public void LoadProcessTutorial()
	{
		GameObject tutorial = Instantiate(Resources.Load("Tutorial/Process Tutorial", typeof(GameObject))) as GameObject;
		tutorial.transform.SetParent(TutorialParent.transform, false);
		ProcessTutorial = tutorial.GetComponent<FairyTutorial>();
		StartCoroutine(OpenProcessTutorial());
	}

	IEnumerator OpenProcessTutorial()
	{
		yield return new WaitForSeconds(.1f);
		LocalStorageRepository.SetInt("mr_process_tutorial", 1);
		ProcessTutorial.DisplayFairyPopUp();
	}

	public void LoadOtherTutorial()
	{
		GameObject tutorial = Instantiate(Resources.Load("Tutorial/Other Tutorial", typeof(GameObject))) as GameObject;
		tutorial.transform.SetParent(TutorialParent.transform, false);
		OtherTutorial = tutorial.GetComponent<FairyTutorial>();
		StartCoroutine(OpenOtherTutorial());
	}

	IEnumerator OpenOtherTutorial()
	{
		yield return new WaitForSeconds(.1f);
		LocalStorageRepository.SetInt("mr_other_tutorial", 1);
		OtherTutorial.DisplayFairyPopUp();
	}

	void ServeOrder(int id, int type)
	{
		StartForceServeOrder -= ServeOrder;

		// Unity's bool conversion of a component is false when it is missing or destroyed.
		if (FirstCookTutorial)
		{
			// FirstCookTutorial.ChooseServe sets this key to 1, so after the first serve this is
			// false.
			var isFirstOrder = LocalStorageRepository.GetInt("mr_first_order_tutorial", 0) == 0;
			// A non-null DishMover on the first boil stove counts as an order being completed;
			// only then, and only on the first order, is the forced order panel toggled.
			var isCompleatingOrder = KitchenController.Instance.BoilStoves[0].DishMover != null;

			if (isCompleatingOrder)
			{
				if (isFirstOrder)
				{
					FirstCookTutorial.DisplayForceChooseOrder();
				}
			}
		}
	}
}
