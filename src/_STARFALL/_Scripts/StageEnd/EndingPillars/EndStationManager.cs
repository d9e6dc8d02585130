/*
 * Lights an end station as B passes it. In NONE the crystal alpha pulses between 0 and 0.1 with
 * period 2π/3 ≈ 2.1 s. Once B's z passes the crystal's z minus zAhead, TOLIT sets the down beam to
 * FULL for one frame and starts a timer. That timer sets the up beam to DARK after upBeamDelay.
 * LIT eases the crystal to 0.5 alpha, which TransformEndStation waits for. The script disables
 * itself outside the game.
 */
using UnityEngine;
using System.Collections;

public class EndStationManager : MonoBehaviour 
{
	public enum STATE {NONE, TOLIT, LIT}
	
	public Transform crystalTr;

	private SpriteRenderer crystalRdr;

	private float CRYSTAL_ALPHA_MAX = 0.5f;
	private float crystalAlpha;
	
	public EndPillarLineBeamState downBeamScript;
	public EndPillarLineBeamState upBeamScript;

	private Transform bTr;

	private float t;

	public float upBeamDelay = 5f;

	public float zAhead;

	public STATE myState;

	void Awake()
	{

	}

	void Start () 
	{
		if (GameController.isInGame) {
			bTr = Utility.GetBTr ();
			crystalRdr = crystalTr.GetComponent<SpriteRenderer> ();
		}
		else
			enabled = false;
	}
	
	void Update () 
	{
		switch(myState)
		{
		case STATE.NONE :
			t += Time.deltaTime;
			crystalAlpha = 0.05f + 0.05f*Mathf.Sin(3f * t);
			
			if(bTr.position.z > crystalTr.position.z - zAhead)
			{
				myState = STATE.TOLIT;
			}
			break;
		case STATE.TOLIT :
			downBeamScript.myState = EndPillarLineBeamState.STATE.FULL;
			// TOLIT moves straight to LIT, so the coroutine starts only once.
			StartCoroutine("LitUpUpBeam");
			
			myState = STATE.LIT;
			break;
		case STATE.LIT :
			Utility.Approach(ref crystalAlpha, CRYSTAL_ALPHA_MAX, 1f);
			break;
		}

		Utility.SetAlpha(ref crystalRdr, crystalAlpha);
	}

	IEnumerator LitUpUpBeam()
	{
		yield return new WaitForSeconds(upBeamDelay);
		upBeamScript.myState = EndPillarLineBeamState.STATE.DARK;
	}
}
