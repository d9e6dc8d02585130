using UnityEngine;

public class TestMaskAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Moves along world z at 5 units per second, independent of frame rate.
        transform.position += new Vector3(0, 0, Time.deltaTime*5);
	}
}
