/*
 * Keeps a particle system moving while Time.timeScale is zero by measuring real time between
 * frames and advancing it with Simulate.
 */
using UnityEngine;

public class UnpauseParticleSystem : MonoBehaviour
{
	private float _timeAtLastFrame = 0f;
	private ParticleSystem _particleSystem;
	private float _deltaTime = 0f;
	
	public void Awake ()
	{
		_particleSystem = gameObject.GetComponent<ParticleSystem>();
	}

	public void OnEnable ()
	{
		// Resetting here keeps time spent disabled out of the next delta.
		_timeAtLastFrame = Time.realtimeSinceStartup;
	}
	
	public void Update ()
	{
		_deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
		_timeAtLastFrame = Time.realtimeSinceStartup;
		
		if(Time.timeScale == 0)
		{
			_particleSystem.Simulate(_deltaTime, true, false);
			_particleSystem.Play();
		}
	}
}
