using UnityEngine;

public class FallingStar : MonoBehaviour {

    float fallspeed = 0;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Speeds up along -z each frame, capping near -0.01 units.
        if (fallspeed > -0.01f)
            fallspeed += -0.0005f;
        transform.position += new Vector3(0, 0, fallspeed);
    }
}
