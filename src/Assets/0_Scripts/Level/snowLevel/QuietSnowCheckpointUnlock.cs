using UnityEngine;

public class QuietSnowCheckpointUnlock : MonoBehaviour {

	[SerializeField]
	private CheckPointNew myCheckpointScript;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(SnowLevelManager.SnowBlizzardFinished){
			myCheckpointScript.isActivated = true;
			// Disabling itself makes the unlock one-shot once the blizzard is finished.
			this.enabled = false;
		}
	}
}
