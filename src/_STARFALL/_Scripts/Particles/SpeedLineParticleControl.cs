/*
 * Pushes the public enable flag to every child particle system each frame. The emission rate is
 * written only while the flag is on. Awake caches the systems before any Update runs.
 */
using UnityEngine;

public class SpeedLineParticleControl : MonoBehaviour 
{
	public bool enable;

	private ParticleSystem[] speedLinePars;

	public float emissionRate = 30f;

	void Awake()
	{
		speedLinePars = GetComponentsInChildren<ParticleSystem>();
	}

	void Start () 
	{
	
	}
	
	void Update () 
	{
		for(int i = 0; i < speedLinePars.Length; i++)
		{
			speedLinePars[i].enableEmission = enable;

			if(enable)
			{
				speedLinePars[i].emissionRate = emissionRate;
			}
		}
	}
}
