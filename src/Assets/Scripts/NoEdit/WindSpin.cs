/*
 * Spins this object about y while it is less than 200 units ahead of player A on z, including
 * anywhere behind, swinging back and forth rather than turning continuously.
 */
using UnityEngine;

public class WindSpin : MonoBehaviour {

    public float SpinSpeed = 10f;
    int windirection;
    Transform myStar;

	// Use this for initialization
	void Start () {
        windirection = 1;
        myStar = Utility.GetATr();
	}

    // Update is called once per frame
    void Update()
    {
        if (transform.position.z - myStar.position.z < 200)
            transform.Rotate(0, Time.deltaTime * SpinSpeed * windirection, 0);

        // Direction flips to -1 above 270 degrees and to +1 below 90, so after the first sweep the
        // object rocks through 180 between those angles.
        if (transform.rotation.eulerAngles.y < 90)
            windirection = 1;
        else if (transform.rotation.eulerAngles.y > 270)
            windirection = -1;

    }
	
}
