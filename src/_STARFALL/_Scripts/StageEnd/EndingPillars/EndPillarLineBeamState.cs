/*
 * Fades a line sprite, its beam sprites and an energy emitter according to a state that
 * EndStationManager sets. NONE leaves the values alone. DARK first raises line and beam to full
 * alpha once, then eases them down to the dark levels and the emission to 30%. FULL eases
 * everything to full. After the switch on every frame, SetAlpha applies the alphas, and the
 * emission rate becomes the captured full rate times the ratio.
 */
using UnityEngine;

public class EndPillarLineBeamState : MonoBehaviour 
{
	public enum STATE{NONE, DARK, FULL}

	public STATE myState;

	private SpriteRenderer lineRdr;
	public SpriteRenderer[] beamRdrs;

	/// <summary>
	/// Alphas are on a 0–1 scale, written here as fractions of 255.
	/// </summary>
	public float DARK_LINE_ALPHA = 35f/255f;
	private float FULL_LINE_ALPHA = 200f/255f;

	public float lineAlpha;

	private float DARK_BEAM_ALPHA = 70f/255f;
	private float FULL_BEAM_ALPHA = 180f/255f;

	public float beamAlpha;

	public ParticleSystem energyPar;
	private float FULL_EMISSION_RATE;
	/// <summary>
	/// emissionRateRatio starts at 0, so the emitter gives no particles while the state is NONE.
	/// </summary>
	private float emissionRateRatio;

	private float DARK_EMISSSION_RATE_RATIO = 0.3f;

	private float ALPHA_AC = 0.5f;
	private float ALPHA_DE = 0.05f;

	public bool hasBurst;

	[SerializeField]
	private ShootingLight lightShooterSript;

	void Awake() 
	{
		lineRdr = GetComponent<SpriteRenderer> ();

		// Captured in Awake, before Update overwrites the rate, so the inspector value is the full
		// rate.
		FULL_EMISSION_RATE = energyPar.emissionRate;
		// Replaces the serialized reference with a child lookup that may be null, which is why
		// both states check it.
		lightShooterSript = GetComponentInChildren<ShootingLight>();
	}

	void Start () 
	{

		
	}
	
	void Update () 
	{
		switch(myState)
		{
		case STATE.NONE :
			break;
		case STATE.DARK :
			if(lightShooterSript != null)
				lightShooterSript.active = true;

			if(!hasBurst)
			{
				Utility.Approach(ref lineAlpha, FULL_LINE_ALPHA, ALPHA_AC);
				Utility.Approach(ref beamAlpha, FULL_BEAM_ALPHA, ALPHA_AC);
				
				// hasBurst flips only once both alphas equal the full targets, and after that DARK
				// only eases down.
				if(lineAlpha == FULL_LINE_ALPHA && beamAlpha == FULL_BEAM_ALPHA)
					hasBurst = true;
			}
			else
			{
				Utility.Approach(ref lineAlpha, DARK_LINE_ALPHA, ALPHA_DE);
				Utility.Approach(ref beamAlpha, DARK_BEAM_ALPHA, ALPHA_DE);
			}

			
			Utility.Approach(ref emissionRateRatio, DARK_EMISSSION_RATE_RATIO, ALPHA_AC);
			
			break;
		case STATE.FULL :
			if(lightShooterSript != null)
				lightShooterSript.active = true;

			Utility.Approach(ref lineAlpha, FULL_LINE_ALPHA, ALPHA_AC);
			Utility.Approach(ref beamAlpha, FULL_BEAM_ALPHA, ALPHA_AC);
			Utility.Approach(ref emissionRateRatio, 1f, ALPHA_AC);
			
			break;
		}

		SetAlpha();

		energyPar.emissionRate = FULL_EMISSION_RATE * emissionRateRatio;
	}

	void SetAlpha()
	{
		Utility.SetAlpha(ref lineRdr, lineAlpha);
		
		for(int i = 0; i < beamRdrs.Length; i++)
		{
			Utility.SetAlpha(ref beamRdrs[i], beamAlpha);
		}
	}
}
