/*
 * Plays a short fly-to-inventory animation for a dish icon with DOTween, where each step's
 * OnComplete starts the next: a pop in scale, a lift, then a shrinking flight to
 * InventoryPosition. At the end the object resets, hides and reports through OnMovedIn.
 * SetProperties must run first, because later steps return to the position, scale and color it
 * captures.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class DishMover : MonoBehaviour
{
	public GameObject InventoryPosition;
	public Image DishIcon;
	private Vector3 _startPosition;
	private Vector3 _startScale;
	private Color _startColor;

	/// <summary>
	/// Starts as a no-op so Deactivate can invoke it without a null check.
	/// </summary>
	public UnityAction<DishMover> OnMovedIn = (DishMover mover) =>
	{
	};

	public void SetProperties ()
	{
		_startPosition = this.gameObject.transform.localPosition;
		_startScale = this.gameObject.transform.localScale;
		_startColor = DishIcon.color;

	}

	public void StartMove ()
	{
		// The pop scales from the current localScale, but ScaleNormal returns to the captured
		// _startScale.
		this.gameObject.transform.DOScale(this.gameObject.transform.localScale * 1.3f, 0.2f).SetEase(Ease.Linear).OnComplete(ScaleNormal);
	}

	void ScaleNormal ()
	{
		this.gameObject.transform.DOScale (_startScale, 0.2f).SetEase (Ease.Linear).OnComplete (MoveUp);
	}

	void MoveUp ()
	{
		Vector3 moveUpPosition = _startPosition;
		moveUpPosition.y += 50;
		// The lift is 50 local units above the captured start position, not above wherever the
		// object is now.
		this.gameObject.transform.DOLocalMove (moveUpPosition, 0.2f).SetEase (Ease.OutCirc).OnComplete (MoveFinal);
	}

	void MoveFinal ()
	{
		// The shrink and the move run together over the same 0.5 seconds, and only the move's
		// completion triggers Deactivate.
		this.gameObject.transform.DOScale (_startScale / 2f, 0.5f).SetEase (Ease.InCirc);
		this.gameObject.transform.DOMove (InventoryPosition.transform.position, 0.5f).SetEase (Ease.InCirc).OnComplete (Deactivate);
	}

	void Deactivate ()
	{
		DishIcon.color = _startColor;
		this.gameObject.transform.localScale = _startScale;
		this.gameObject.SetActive (false);
		OnMovedIn.Invoke (this);
	}

}
