/*
 * Moves this object along y in steps tied to Level3Manager.myLv3Stage, each step diveDistance
 * long, and sets the players' trail particles to the same speed. When the stage rises, it waits
 * 5.5 seconds and then sets the target to diveDistance times the stage number. Dive moves toward
 * that height each frame and snaps to it when reached. The static divingIn flag is true from the
 * stage change until the target is reached.
 */
using UnityEngine;

public class SubLevel3DiveIn : MonoBehaviour
{
	/// <summary>
	/// Indices into playerTr for the two players.
	/// </summary>
	readonly int a = 0;
	readonly int b = 1;
	Transform[] playerTr = new Transform[2];
	public float diveDistance;
	int diveMultiple;
	float OriginalParticleSpeed = 20f;
	float originalY, diveSpeed;
	public float OriginaldiveSpeed;
    public static bool divingIn = false;

	float DiveWaitTimeForCamera = 5.5f;
	ParticleSystem aTrailPar, aShortTrailPar;
	ParticleSystem bTrailPar, bShortTrailPar;
	Transform myTr;
	Level3Manager.Level3Stage currentStage;

	void Start ()
    {
		myTr = transform;
		playerTr [a] = Utility.GetATr ();
		playerTr [b] = Utility.GetBTr ();
		diveMultiple = 0;
		originalY = myTr.position.y;
		diveSpeed = OriginaldiveSpeed;

		aTrailPar = playerTr [a].GetComponent<ParticleSystem> ();
		aShortTrailPar = playerTr [a].Find ("ShortTrail").GetComponent<ParticleSystem> ();

		bTrailPar = playerTr [b].GetComponent<ParticleSystem> ();
		bShortTrailPar = playerTr [b].Find ("ShortTrail").GetComponent<ParticleSystem> ();
	}

	void Update ()
    {
		Dive ();
	}

	void Dive ()
    {
		//camera開始移動之後5.5秒 開始下落
		if (currentStage < Level3Manager.myLv3Stage)
        {
            divingIn = true;
            if (DiveWaitTimeForCamera > 0)
            {
                DiveWaitTimeForCamera -= Time.deltaTime;
            }
            else
            {
                currentStage = Level3Manager.myLv3Stage;
                DiveWaitTimeForCamera = 5.5f;
                // The enum value is the number of steps: value 2 with diveDistance 30 targets 60
                // above originalY.
                diveMultiple = (int)currentStage;
            }
            
        }

		if (myTr.position.y - originalY < diveDistance * diveMultiple) 
		{
			//減速
			Utility.Approach (ref diveSpeed, OriginaldiveSpeed, 10f);
			// Caps the speed at the remaining distance plus 0.1, so the object slows near the
			// target; with 5 left, speed is at most 5.1.
			Utility.LimitValue (ref diveSpeed, 0, 0.1f+diveDistance * diveMultiple - (transform.position.y - originalY));

			myTr.position += new Vector3 (0, Time.deltaTime * diveSpeed, 0);
            divingIn = true;
			SetGameParticle (aTrailPar);
			SetGameParticle (bTrailPar);
			SetGameParticle (aShortTrailPar);
			SetGameParticle (bShortTrailPar);
		} 
		else
		{
            //設定 到達depth = 當前level時不徬徨
			myTr.position = new Vector3 (myTr.position.x, diveDistance * diveMultiple + originalY, myTr.position.z);
            // divingIn stays true while a stage change is still waiting out the 5.5 seconds.
            if (currentStage == Level3Manager.myLv3Stage)
            {
                divingIn = false;
            }
		}


	}
	public void SetGameParticle (ParticleSystem TargetSystem)
	{
		// Array sized one above particleCount; GetParticles returns how many it filled.
		ParticleSystem.Particle[] particles= new ParticleSystem.Particle[TargetSystem.particleCount + 1];
		int numAlive = TargetSystem.GetParticles (particles);
		for (int i = 0; i < numAlive; i++) 
		{
			// Every live particle gets the dive speed in y, so the trails move with the players.
			particles [i].velocity = new Vector3 (0, diveSpeed, 0);

		}

		// Writes back only the live particles that were read.
		TargetSystem.SetParticles (particles, numAlive);
	}
}
