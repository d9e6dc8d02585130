/*
 * Once GameStart.GameBegin is set, moves the meteor along -z with per-frame acceleration, and
 * lifts it to y 0 when myChar drops below z -15.
 */
using UnityEngine;

public class FinalMenuMeteor : MonoBehaviour {

    public Transform myChar;

    float fallspeed; 


	// Use this for initialization
	void Start () {
        this.transform.position= new Vector3(transform.position.x, -1, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
        if (GameStart.GameBegin)
        {

            // The speed changes per frame, not per second, and reaches its cap of -0.01 after 25
            // frames.
            if (fallspeed > -0.01f)
            {
                fallspeed += -0.0004f;
            }
            this.transform.position += new Vector3(0, 0, fallspeed);





        }

        if (myChar.position.z < -15)
        {
            this.transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        }

    }
}
