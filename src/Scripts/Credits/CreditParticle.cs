/*
 * During the Credit test level, each frame sets every live particle in both characters' trail and
 * "ShortTrail" systems to move straight up at 70 units per second, and hides their trail
 * renderers.
 */
using UnityEngine;

public class CreditParticle : MonoBehaviour
{
	readonly int A = 0;
	readonly int B = 1;
	Transform[] playerTr = new Transform[2];
	float GameParticleSpeed;

	ParticleSystem aTrailPar;
	ParticleSystem aShortTrailPar;
	ParticleSystem bTrailPar;
	ParticleSystem bShortTrailPar;

	void Start ()
	{
		playerTr[A] = Utility.GetATr ();
		playerTr[B] = Utility.GetBTr ();

		GameParticleSpeed = 70;

		aTrailPar = playerTr [A].GetComponent<ParticleSystem> ();
		aShortTrailPar = playerTr [A].Find ("ShortTrail").GetComponent<ParticleSystem> ();
		bTrailPar = playerTr [B].GetComponent<ParticleSystem> ();
		bShortTrailPar = playerTr [B].Find ("ShortTrail").GetComponent<ParticleSystem> ();
	}
	
	void Update ()
	{
		if (TestManager._TestLevel == TestManager.TESTINGLEVEL.Credit) {
			SetGameParticle (aTrailPar);
			SetGameParticle (bTrailPar);
			SetGameParticle (aShortTrailPar);
			SetGameParticle (bShortTrailPar);
			
			playerTr [A].GetComponent<TrailRenderer> ().enabled = false;
			playerTr [B].GetComponent<TrailRenderer> ().enabled = false;
		}
	}

	public void SetGameParticle (ParticleSystem TargetSystem) {
		// The buffer is sized one above the current count, so it is never empty.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[TargetSystem.particleCount+1];
		
		// GetParticles returns how many particles were copied, and only that many are changed and
		// written back, so no particles are added or removed.
		int numAlive = TargetSystem.GetParticles(particles);
		
		for (int i = 0; i < numAlive; ++i)
		{
			particles[i].velocity = new Vector3(0, GameParticleSpeed, 0);
		}
		
		TargetSystem.SetParticles(particles, numAlive);
	}
}
