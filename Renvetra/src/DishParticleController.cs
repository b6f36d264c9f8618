/*
 * Once the object is enabled, checks its particle system every frame and, when it has stopped,
 * hides the object and raises OnFinishedPlaying.
 */
using UnityEngine;
using UnityEngine.Events;

public class DishParticleController : MonoBehaviour
{
	public ParticleSystem Particle;
	public bool _isPlaying;

	public UnityAction<DishParticleController> OnFinishedPlaying = (DishParticleController particle) =>
	{
	};

	private void OnEnable ()
	{
		_isPlaying = true;
	}

	void Update ()
	{
		if (_isPlaying && Particle.isStopped) {
			_isPlaying = false;
			this.gameObject.SetActive (false);
			// Because _isPlaying is cleared first, this fires once per enable.
			OnFinishedPlaying.Invoke (this);
		}
	}
}
