/*
 * Shakes this object with DOTween moves to absolute world positions: down-left, up-right,
 * down-left, then back to zero. Each step starts from the previous X tween's OnComplete.
 */
using UnityEngine;
using DG.Tweening;


public class CameraMover : MonoBehaviour 
{

	private bool _isCritical = false;

	public float Speed = 0.2f;
	public float Distance = 0.05f;
	private float _distance;
	
	public void Shake(bool isCritical)
	{
		_isCritical = isCritical;
		
		if( _isCritical)
		{
			// With the default Distance of 0.05 this gives 0.15 for a critical hit, or 0.025
			// otherwise.
			_distance = Distance * 3f;
		}
		else
		{
			_distance = (Distance / 2f);
		}
		// Jumps any running tweens on this transform to their end, so a new shake doesn't stack on
		// one still in progress.
		gameObject.transform.DOComplete();
		gameObject.transform.DOMoveY (-_distance, Speed).SetEase(Ease.Linear);
		gameObject.transform.DOMoveX (-_distance, Speed).SetEase(Ease.Linear).OnComplete(ShakeRight);
	}

	private void ShakeRight()
	{
		gameObject.transform.DOMoveY (_distance, Speed).SetEase(Ease.Linear);
		gameObject.transform.DOMoveX (_distance, Speed).SetEase(Ease.Linear).OnComplete(ShakeLeft);
	}

	private void ShakeLeft()
	{
		gameObject.transform.DOMoveY (-_distance, Speed).SetEase(Ease.Linear);
		// A critical shake does one pass at triple distance, then restarts as a normal
		// half-distance shake before settling.
		if(_isCritical)
		{
			_isCritical = false;
			Shake(_isCritical);
		}
		else
		{
			gameObject.transform.DOMoveX (-_distance, Speed).SetEase(Ease.Linear).OnComplete(MoveToNormal);
		}
	
	}
	private void MoveToNormal()
	{
		// Moves back to world X and Y of zero, not to the position the object started from.
		gameObject.transform.DOMoveY (0, Speed).SetEase(Ease.Linear);
		gameObject.transform.DOMoveX (0, Speed).SetEase(Ease.Linear);
	}
}
