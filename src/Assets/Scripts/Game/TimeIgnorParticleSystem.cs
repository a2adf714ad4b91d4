/*
 * Wraps the ParticleSystem on the same object; while playing, it advances the system every frame
 * by RealTime.deltaTime through Simulate.
 */
using UnityEngine;

public class TimeIgnorParticleSystem : MonoBehaviour
{
	ParticleSystem ps;
	
	bool isPlaying = false;
	
	void Awake()
	{
		ps = GetComponent<ParticleSystem>();
	}
	
	void Update()
	{
		if(isPlaying)
			ps.Simulate(RealTime.deltaTime, true, false);
	}
	
	public void play()
	{
		isPlaying = true;
		ps.enableEmission = true;
	}
	
	public void stop()
	{
		isPlaying = false;
		ps.enableEmission = false;
	}
}
