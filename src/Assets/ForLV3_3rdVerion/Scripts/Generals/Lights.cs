/*
 * Drives one sprite light through NONE, DARK and FULL, fading its alpha and reacting to how near
 * the two characters are. Each Update eases alpha toward the state's target, lets AutoTrigger
 * light a DARK light when the characters chosen by autoTrigger come close, then lets AutoFade
 * return a FULL light to DARK once they stay away. Other scripts also set myState, call ToFull, or
 * query AisClose and BisClose.
 */
using UnityEngine;

public class Lights : MonoBehaviour {
	
	private int a = 0, b = 1;
	private Transform[] charTr = new Transform[2];
	
	/// <summary>
	/// Slow rate used only for easing into DARK; at 0.1 per second, dimming from 1 to 0.3 takes
	/// about 7 seconds.
	/// </summary>
	public const float alphaAcToDark = 0.1f; 
	private SpriteRenderer myRdr;
	private Transform myTr;
	
	public enum STATE {NONE, DARK, FULL};
	public enum TRIGGER {NONE, A, B, BOTH, EITHER};
	
	//Basics
	[HideInInspector]
	public STATE myState = STATE.DARK;
	[HideInInspector]
	public TRIGGER autoTrigger;
	
	public float alphaAc = 1;
	public float[] alphaSet = new float[3]{0, 0.3f, 1};
	
	//--Alpha Manager Specific--//
	private float alpha, alphaBase, alphaSin, alphaSinMod;
	public bool isWavering = true;
	public float alphaSinA = 0.2f, alphaSinW = 5;
	
	//--AutoActivation--//
	public float triggerRange = 10f, triggerYRange = 30;
	
	//--AutoFading--//
	public bool autoFading;
	public float autoFadeDelay;
	private float fadeTimer;
	private Color myColor;
	private NewSoundManager mySoundManager;
	public bool rotationLock;
	private float phi;
	void Awake () {
		//GetRemove
		charTr[a] = Utility.GetATr();
		charTr[b] = Utility.GetBTr();
		myTr = transform;
		myRdr = myTr.GetComponent<SpriteRenderer>();
		myColor = myRdr.color;
		mySoundManager = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();
		// Random phase so separate lights waver out of step.
		phi = Random.Range(0f, 6f);
	}
	
	void Start () {
		// Overrides any inspector value with 0.5 seconds.
		autoFadeDelay = 0.5f;
		
	}
	
	void Update () {
		AlphaManager();
		AutoTrigger();
		// With a zero delay AutoFade is never called, so this script never dims the light on its
		// own.
		if (autoFadeDelay != 0 && autoFading) {
			AutoFade();
		}
		
		//rotation lock
		if (myState != STATE.NONE && rotationLock) {
			myTr.rotation = Quaternion.Euler(90, 0, 0);
		}
	}
	
	/// <summary>
	/// While FULL, refills fadeTimer to autoFadeDelay as long as the trigger condition holds, and
	/// counts it down through ToFade once it fails.
	/// </summary>
	void AutoFade () {
		if (myState == STATE.FULL) {
			switch(autoTrigger){
				case TRIGGER.NONE:
				break;
				case TRIGGER.A:
					if (!AisClose()) {
						ToFade();
					} else {
						fadeTimer = autoFadeDelay;
					}
				break;
				case TRIGGER.B:
					if (!BisClose()) {
						ToFade();
					} else {
						fadeTimer = autoFadeDelay;
					}
				break;
				// BOTH fades as soon as either character leaves; EITHER fades only when both are
				// gone.
				case TRIGGER.BOTH:
					if (!AisClose() || !BisClose()) {
						ToFade();
					} else {
						fadeTimer = autoFadeDelay;
					}
				break;
				case TRIGGER.EITHER:
					if (!AisClose() && !BisClose()) {
						ToFade();
					} else {
						fadeTimer = autoFadeDelay;
					}
				break;
			}
		}
	}
	
	/// <summary>
	/// DARK comes only once fadeTimer drops below zero, i.e. autoFadeDelay seconds after the last
	/// refill; 0.5 s is about 30 frames at 60 fps.
	/// </summary>
	void ToFade () {
		fadeTimer -= Time.deltaTime;
		if (fadeTimer < 0) {
			myState = STATE.DARK;
		}
	}
	
	void AutoTrigger () {
		if (myState == STATE.DARK) {
			switch(autoTrigger){
				case TRIGGER.NONE:
				break;
				case TRIGGER.A:
					if (AisClose()) {
						ToFull();
					}
				break;
				case TRIGGER.B:
					if (BisClose()) {
						ToFull();
					}
				break;
				case TRIGGER.BOTH:
					if (AisClose() && BisClose()) {
						ToFull();
					}
				break;
				case TRIGGER.EITHER:
					if (AisClose()  || BisClose()) {
						ToFull();
					}
				break;
			}
		}
	}
	
	/// <summary>
	/// Needs the first character within triggerRange on the XZ plane and within triggerYRange in
	/// height; 6 across and 20 up passes the defaults.
	/// </summary>
	public bool AisClose () {
		return Vector2.Distance(new Vector2(myTr.position.x, myTr.position.z), new Vector2(charTr[a].position.x, charTr[a].position.z)) < triggerRange
			&& Mathf.Abs(myTr.position.y - charTr[a].position.y) < triggerYRange;
	}
	
	public bool BisClose () {
		return Vector2.Distance(new Vector2(myTr.position.x, myTr.position.z), new Vector2(charTr[b].position.x, charTr[b].position.z)) < triggerRange
			&& Mathf.Abs(myTr.position.y - charTr[b].position.y) < triggerYRange;
	}
	
	//Called on ToFull//
	public virtual void ToFull () {
		// Plays the sound on every call, even if already FULL.
		myState = STATE.FULL;
		mySoundManager.PlayLv3Sounds();
	}
	
	
	//-----Alpha Manager-----//
	private void AlphaManager () {
		// Only DARK raises the wobble weight toward 1, at the slow dark rate; NONE and FULL ease
		// it to 0.
		switch(myState){
			case STATE.NONE:
				Approach(ref alphaBase, alphaSet[0], alphaAc);
				Approach(ref alphaSinMod, 0, alphaAc);
				break;
			case STATE.DARK:
				Approach(ref alphaBase, alphaSet[1], alphaAcToDark);
				Approach(ref alphaSinMod, 1, alphaAcToDark);
				break;
			case STATE.FULL:
				Approach(ref alphaBase, alphaSet[2], alphaAc);
				Approach(ref alphaSinMod, 0, alphaAc);
				break;
		}
		
		//alphaSin
		if (isWavering) {
			// With the defaults, a settled DARK light swings 0.3 ± 0.2, about 0.1 to 0.5, at 5
			// radians per second.
			alphaSin = alphaSinA*Mathf.Sin(alphaSinW * Time.time + phi)*alphaSinMod;
		} else {
			alphaSin = 0;
		}
		alpha = alphaBase + alphaSin;
		myRdr.color = new Color(myColor.r, myColor.g, myColor.b, alpha);
	}
	
	/// <summary>
	/// Steps origin toward target by approachSpeed per second and snaps when within one step, so it
	/// never overshoots; speed 1 at 0.02 s frames takes 50 frames from 0 to 1.
	/// </summary>
	private void Approach (ref float origin, float target, float approachSpeed) {
		if (origin > target + approachSpeed*Time.deltaTime) {
			origin -= approachSpeed*Time.deltaTime;
		} else if (origin < target - approachSpeed*Time.deltaTime) {
			origin += approachSpeed*Time.deltaTime;
		} else {
			origin = target;
		}
	}
	
}
