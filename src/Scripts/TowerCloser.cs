/*
 * While player B's z is between 1600 and 2000, sets y to -(2000 - z)/3.2, lifting from -125 at
 * 1600 to 0 at 2000; outside that band y is left as last set.
 */
using UnityEngine;

public class TowerCloser : MonoBehaviour {
    readonly int A = 0;
    readonly int B = 1;
    Transform[] playerTr = new Transform[2];
    // Use this for initialization
	void Start () {
        playerTr[A] = Utility.GetATr();
        playerTr[B] = Utility.GetBTr();
	}
	
	// Update is called once per frame
	void Update () {
        if (playerTr[B].position.z > 1600)
        {
            if (playerTr[B].position.z < 2000)
            {
                transform.position = new Vector3(transform.position.x,-(2000 - playerTr[B].position.z)/3.2f, transform.position.z);
            }
        }
	}
}
