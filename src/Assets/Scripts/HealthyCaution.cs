using UnityEngine;

public class HealthyCaution : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Stays active only on supported devices whose saved language is CN.
		gameObject.SetActive (ResolutionManager.supportDevice && SaveAndLoad.instance.gameData.language == LANGUAGE.CN);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
