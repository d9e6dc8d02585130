/*
 * Plays a staged death explosion at aTr's position once CharacterManager.deathDisolveStarted has
 * stayed true for three seconds of scaled time. Update counts that delay down and starts the
 * Explode coroutine a single time. Explode works through growth, shrink, wave and fade phases and
 * changes the base time scale between them. It only writes the three alpha fields and the
 * transform scales. LateUpdate then pushes those alphas to the core sprites, the dust particle
 * material, the wave circle and the star on every frame. Start must run first, because it caches
 * the "Wave", "CoreSprites" and "star" children and the particle children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeathExplosion : MonoBehaviour
{
	private Transform aTr;
	private Transform bTr;
	private Transform myTr;
	private Transform waveTr;
	private Transform coreTr;
	private Transform starTr;

	private SpriteRenderer[] coreRdrs;

	private float coreAlpha;
	private float waveAlpha;
	private float starAlpha;

	private bool explosionStarted;
	/// <summary>
	/// Static, so every instance shares it; Start resets it to false and Explode sets it true after
	/// the star-shrink phase.
	/// </summary>
	static private bool explosionEnded;
	private float explosionDelay = 3f;

	private ParticleSystem dustPar;
	private ParticleSystem sparkPar;

	private SpriteRenderer waveCirlceRdr;
	private SpriteRenderer starRdr;

	private Vector3 waveScaleOrigin;
	private Vector3 coreScaleOrigin;
	private Vector3 starScaleOrigin;

	void Start()
	{
		aTr = Utility.GetATr();
		bTr = Utility.GetBTr();


		myTr = transform;
		waveTr = myTr.Find("Wave");
		coreTr = myTr.Find("CoreSprites");
		starTr = myTr.Find("star");
		coreRdrs = myTr.Find("CoreSprites").GetComponentsInChildren<SpriteRenderer>();
		starRdr = starTr.GetComponent<SpriteRenderer>();

		waveScaleOrigin = waveTr.localScale;
		coreScaleOrigin = coreTr.localScale;
		starScaleOrigin = starTr.localScale;

		dustPar = waveTr.Find("Particle_dust").GetComponent<ParticleSystem>();

		sparkPar = myTr.Find("Particle_energySpark").GetComponent<ParticleSystem>();

		waveCirlceRdr = waveTr.Find("WaveCircle").GetComponent<SpriteRenderer>();

		// Both particle systems stay silent until Explode has shrunk the core back down.
		sparkPar.enableEmission = false;
		dustPar.enableEmission = false;

		explosionEnded = false;


	}

	/// <summary>
	/// Coroutines that yield null resume after Update, so running here applies the alphas Explode
	/// changed in the same frame.
	/// </summary>
	void LateUpdate()
	{
		foreach(SpriteRenderer rdr in coreRdrs)
		{
			rdr.color = new Color(rdr.color.r, rdr.color.g, rdr.color.b, coreAlpha);
		}

		SetAlpha(ref dustPar, waveAlpha);

		Utility.SetAlpha(ref waveCirlceRdr, waveAlpha);

		Utility.SetAlpha(ref starRdr, starAlpha);
	}

	void Update()
	{
		// explosionStarted keeps the coroutine from being started more than once, and the delay
		// only counts while the dissolve flag is set.
		if(!explosionStarted && CharacterManager.deathDisolveStarted)
		{
			explosionDelay -= Time.deltaTime;
			if(explosionDelay <= 0f)
			{
				explosionStarted = true;
				StartCoroutine(Explode());
			}
		}
	}

	IEnumerator Explode()
	{
		GameController.SetTimeScaleBase(0.5f, 0.5f);

        CameraManager.Zoom(30f, 2f);

		myTr.position = aTr.position;

		// Phase one uses unscaled time, so it lasts about one real second despite the 0.5 time
		// scale; the core grows 5× its origin per second, ending near 6× origin.
		while(coreAlpha < 1f)
		{
			coreAlpha += Time.unscaledDeltaTime;
			starAlpha = coreAlpha;
			coreTr.localScale += coreScaleOrigin * 5f * Time.unscaledDeltaTime;
			yield return null;
		}

		// Shrinks until x is at most 4× origin; CoreShrink also lowers coreAlpha.
		while(coreTr.localScale.x > coreScaleOrigin.x * 4f)
		{
			CoreShrink();
			yield return null;
		}

		dustPar.enableEmission = true;
		dustPar.Play();


		sparkPar.enableEmission = true;
		sparkPar.Play();


		// WaveExpand adds origin + 3×scale per second, so starting from origin it reaches 100×
		// origin after about ln(301/4)/3 ≈ 1.4 s of scaled time, while the core shrinks twice per
		// frame.
		while(waveTr.localScale.x < waveScaleOrigin.x * 100f)
		{
			if(coreTr.localScale.x > 0f)
				CoreShrink();

			WaveExpand();

			if(coreTr.localScale.x > 0f)
				coreTr.localScale -= (coreScaleOrigin * 0.25f + coreTr.localScale * 1f) * Time.deltaTime;

			coreAlpha -= 0.1f * Time.deltaTime;
			Utility.Approach(ref waveAlpha, 1f, 10f);
			yield return null;
		}

		GameController.SetTimeScaleBase(0.1f, 0.5f);

		float delay = 0.9f;

		while(delay > 0f)
		{
			StarShrink();
			delay -= Time.deltaTime;
			
			if(coreAlpha > 0f) coreAlpha -= 0.1f * Time.deltaTime;
			
			WaveExpand();

			yield return null;
		}

		GameController.SetTimeScaleBase(0.5f, 0.15f);

		explosionEnded = true;

		float t = 0f;
		float tMax = 20f;

		// Runs for at least 20 s of scaled time and then until every alpha has dropped to zero or
		// below.
		while(t < tMax || waveAlpha > 0f || waveAlpha > 0f || coreAlpha > 0f || starAlpha > 0f)
		{

			StarShrink();

			if(t < tMax)
			{
				t += Time.deltaTime;
				for(int i = 0; i < Random.Range(3, 1); i++)
				{

					EmitEnergyFlow.Emit(myTr.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 1000f,
					                    bTr, 0, 1, 2f, 1f);
				}

			}
			
			if(waveAlpha > 0f) waveAlpha -= Time.deltaTime * 0.25f;
			if(coreAlpha > 0f) coreAlpha -= 0.5f * Time.deltaTime;
			if(starAlpha > 0f) starAlpha -= 0.5f * Time.deltaTime;
			
			WaveExpand();

			yield return null;
		}

		sparkPar.enableEmission = false;

		dustPar.enableEmission = false;

		GameController.SetTimeScaleBase(1f, 0.3f);
	}

	/// <summary>
	/// Removes one origin scale per second and stops at 0.3× origin, so a full-size star takes
	/// about 0.7 s.
	/// </summary>
	void StarShrink()
	{
		if(starTr.localScale.x > starScaleOrigin.x * 0.3f)
			starTr.localScale -= starScaleOrigin * Time.deltaTime;
	}

	void CoreShrink()
	{
		coreAlpha -= 0.2f * Time.unscaledDeltaTime;
		// Each unscaled second takes 15% of the origin plus 30% of the current scale, so the
		// shrink slows as the core gets smaller.
		coreTr.localScale -= (coreScaleOrigin * 0.15f + coreTr.localScale * 0.3f) * Time.unscaledDeltaTime;
	}

	void WaveExpand()
	{
		// Only x and y grow, and growth stops at 500× origin.
		if(waveTr.localScale.x < waveScaleOrigin.x * 500f)
		{
			Vector3 scaleEx = (waveScaleOrigin * 1f + waveTr.localScale * 3f) * Time.deltaTime;

			waveTr.localScale += new Vector3(scaleEx.x, scaleEx.y, 0);
		}
	}

	/// <summary>
	/// Tints through the "_TintColor" property of the particle renderer's material, keeping its
	/// RGB.
	/// </summary>
	void SetAlpha(ref ParticleSystem par, float _alpha)
	{
		var color = par.GetComponent<Renderer>().material.GetColor("_TintColor");
		par.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(color.r, color.g, color.b, _alpha));
	}
}
