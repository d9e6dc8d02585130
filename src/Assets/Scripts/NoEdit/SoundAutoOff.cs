using UnityEngine;

public class SoundAutoOff : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The source is disabled once it finishes. Nothing here enables it again.
        if (!GetComponent<AudioSource>().isPlaying)
            GetComponent<AudioSource>().enabled=false;
	}
}
