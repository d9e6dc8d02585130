/*
 * Once the final sublevel reports SublevelActivated, waits 10 seconds, then unlocks the
 * LighteningGating object, activates the CheckPoint_2 checkpoint, starts particle emission and
 * raises the static isFinished flag that other level-3 scripts poll.
 */
using UnityEngine;

public class Level3Finished : MonoBehaviour {

	public Transform mystTr, checkPointTr, particleTr, finalSubLevel;
	private CheckPointNew checkPointScript;
	private LighteningGating mystSript;
	private Level3SublevelManager sublvScript;
	private ParticleSystem par;
	private float Delay = 10f;
	public static bool isFinished;
	
	void Start () {
		// Static, so it is reset here on each Start.
		isFinished = false;
		sublvScript = finalSubLevel.GetComponent<Level3SublevelManager>();
		mystSript = mystTr.GetComponent<LighteningGating>();
		
		checkPointTr = GameObject.Find("CheckPoint_2").transform;
		checkPointScript = checkPointTr.GetComponent<CheckPointNew>();
		
		par = particleTr.GetComponent<ParticleSystem>();
	}
	
	void Update () {
		if (!isFinished && sublvScript.SublevelActivated) {
			if (Delay > 0) {
				Delay -= Time.deltaTime;
			} else {
				mystSript.isUnlocked = true;
				checkPointScript.isActivated = true;
				par.enableEmission = true;
				isFinished = true;
			}
		}
	}
}
