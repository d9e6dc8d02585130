/*
 * Runs a building's state machine and publishes dark, normal and flash alphas in alpha[] for
 * Lv3BuildingSpriteAlpha sprites. Start copies the initial state onto the child Lights; in DARK
 * the building waits until all of them are FULL, then spends one frame in TO_FULL, which zooms the
 * camera out and starts a flash. Each frame the targets are scaled near the camera and eased into
 * alpha[].
 */
using UnityEngine;

public class LightUpBuilding : MonoBehaviour {

	public enum STATE{NONE, TO_DARK, DARK, TO_FULL, FULL};
	
	private int DARK = 0, NORM = 1, FLASH = 2;
	
	[HideInInspector]
	public LightUpBuilding.STATE myState;
	
	public float[] alpha = new float[3];
	private float[] alphaSet = new float[3];
	private float[] ALPHA_SP = new float[]{.5f, 1f, .5f};
	
	private Lights[] lightScripts;
	private Transform myTr, camTr;
	
	private Color[] myColor = new Color[3];
	private float fadeRange = 50, totalFadeDist = 30, fadeAlphaMod = 1f, flashTimer, flashTime = 1f;
	private CameraAttractor camAttractorScript;
	private bool lightsAppear;
	
	void Awake () {
		//GET
		myTr = transform;
		Transform constellationTr = myTr.Find("Constellation/Lights");
		lightScripts = constellationTr.GetComponentsInChildren<Lights>();
		camTr = Camera.main.transform;
		camAttractorScript = myTr.GetComponentInChildren<CameraAttractor>();
	}
	
	// Use this for initialization
	void Start () {
		// TO_DARK and TO_FULL have no case here, so starting in them leaves the lights' own state
		// alone.
		switch(myState){
		case STATE.NONE:
			for(int i = 0; i < lightScripts.Length;i++){
				lightScripts[i].myState = Lights.STATE.NONE;
			}
			break;
		case STATE.DARK:
			for(int i = 0; i < lightScripts.Length;i++){
				lightScripts[i].myState = Lights.STATE.DARK;
			}
			break;
		case STATE.FULL:
			for(int i = 0; i < lightScripts.Length;i++){
				lightScripts[i].myState = Lights.STATE.FULL;
			}
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch(myState){
		case STATE.NONE:
			alphaSet[DARK] = 0f;
			alphaSet[NORM] = 0f;
			alphaSet[FLASH] = 0f;
			break;
		case STATE.TO_DARK:
			myState = STATE.DARK;
			break;
		case STATE.DARK:
			// The first frame above y -100 reveals the lights and enables the camera attractor,
			// once only.
			if (myTr.position.y > -100 && !lightsAppear) {
				lightsAppear = true;
				for(int i = 0; i < lightScripts.Length;i++){
				lightScripts[i].myState = Lights.STATE.DARK;
				}
				camAttractorScript.active = true;
			}
			
			
			//alpha varaibles
			alphaSet[DARK] = .8f - .4f*Mathf.Abs(myTr.position.y/200);
			alphaSet[NORM] = 0;
			alphaSet[FLASH] = 0;
			
			// With no child lights this stays true and the building goes FULL at once.
			bool isAllFull = true;
			
			//if all children is full
			foreach(Lights childScript in lightScripts){
				if (childScript.myState != Lights.STATE.FULL){
					isAllFull = false;
					break;
				}
			}
			if (isAllFull) {
				ToFull();
			}
			break;
		case STATE.TO_FULL:
			CameraManager.ZoomOut(5);
			flashTimer = flashTime;
			myState = STATE.FULL;
			camAttractorScript.active = false;
			break;
		case STATE.FULL:
			//alpha
			alphaSet[DARK] = .8f;
			alphaSet[NORM] = 1f;
			// The flash channel stays at 1 for flashTime, 1 second, after the TO_FULL frame.
			if (flashTimer > 0) {
				flashTimer -= Time.deltaTime;
				alphaSet[FLASH] = 1f;
			} else {
				alphaSet[FLASH] = 0f;
			}
			break;
		}
		
		FadeOutOfCamera();
		
		for (int i = 0; i < 3; i++) {
			Utility.Approach(ref alpha[i], alphaSet[i], ALPHA_SP[i]);
		}
		
	}
	
	/// <summary>
	/// Within 30 units of the camera all channels go to 0, beyond 50 they are kept, and between it
	/// is linear: 40 units gives 0.5.
	/// </summary>
	private void FadeOutOfCamera () {
		float dist = Vector3.Distance(myTr.position, camTr.position);
		if (dist < fadeRange) {
			if (dist > totalFadeDist) {
				fadeAlphaMod = (dist - totalFadeDist)/(fadeRange - totalFadeDist);
			} else {
				fadeAlphaMod = 0;
			}
		} else {
			fadeAlphaMod = 1f;
		}
		
		for(int i = 0; i < 3; i++){
			alphaSet[i] *= fadeAlphaMod;
		}
	}
	
	//--State Change Functions--//
	public void ToDark () {
		myState = STATE.TO_DARK;
	}
	
	public void ToFull () {
		myState = STATE.TO_FULL;
	}
}
