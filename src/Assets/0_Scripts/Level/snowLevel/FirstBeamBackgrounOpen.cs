using UnityEngine;

public class FirstBeamBackgrounOpen : MonoBehaviour {

	bool done;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The flag makes this run once, so the beam is set to DARK only on the first frame of
		// stage V.
		if(!done){
			if(CharacterManager.gameStage == CharacterManager.STAGE.V){
				done = true;
				GetComponent<EndPillarLineBeamState>().myState = EndPillarLineBeamState.STATE.DARK;
			}
		}
	}
}
