/*
 * Attaches a particle emitter to aTr and runs it through three states. It starts emitting when
 * CharacterManager.Lv6Stage becomes REVIVE and raises the rate by 10 per second to 150, which
 * takes 15 s. It stops emitting on DEATH or on the END game stage. It destroys itself once the
 * last particle is gone.
 */
using UnityEngine;

public class EndSpherSpark : MonoBehaviour 
{
	private enum STATE {NONE, ALIVE, DEAD}

	private STATE myState;

	private Transform myTr;
	private Transform aTr;

	private ParticleSystem myPar;

	private float emissionRate;
	private float EMISSION_RATE_MAX = 150f;

	void Start () 
	{
		myTr = transform;
		myPar = GetComponent<ParticleSystem> ();
		aTr = Utility.GetATr();
		// Reparenting and zeroing the local values puts the emitter at aTr's origin at unit scale.
		myTr.parent = aTr;
		myTr.localScale = Vector3.one;
		myTr.localPosition = Vector3.zero;
	}
	
	void Update () 
	{
		switch (myState)
		{
		case STATE.NONE : 
			if(CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.REVIVE)
			{
				myState = STATE.ALIVE;
				myPar.enableEmission = true;
			}
			break;
		case STATE.ALIVE :
			if(emissionRate < EMISSION_RATE_MAX)
			{
				emissionRate += 10f * Time.deltaTime;
			}
			myPar.emissionRate = emissionRate;

			if(CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH || CharacterManager.gameStage == CharacterManager.STAGE.END)
			{
				myState = STATE.DEAD;
				myPar.enableEmission = false;
			}

			break;
		case STATE.DEAD :
			if(myPar.particleCount == 0)
			{
				Destroy(this.gameObject);
			}
			break;
		}
	}
}
