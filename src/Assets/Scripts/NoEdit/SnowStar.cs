/*
 * Animates a pair of snow stars and the line between them. The line's x scale bounces between 0.5
 * and 3 at 1 unit per second, while the two stars move in opposite world x directions at 4 units
 * per second: apart as the line grows and together as it shrinks.
 */
using UnityEngine;

public class SnowStar : MonoBehaviour {

    Transform myStar1;
    Transform myStar2;
    Transform myLine;
    bool longer;

	// Use this for initialization
	void Start () {
        myStar1 = transform.Find("SnowStar1");
        myStar2 = transform.Find("SnowStar2");
        myLine = transform.Find("Snowline");
        longer = true;
	}
	
	// Update is called once per frame
	void Update () {
        // Direction flips only at the limits, so each sweep lasts about 2.5 seconds and each star
        // travels about 10 units.
        if (myLine.transform.localScale.x >= 3.0f)
            longer = false;
        else if (myLine.transform.localScale.x <= 0.5f)
            longer = true;
        
        if (longer)
        {
            myLine.transform.localScale += new Vector3(Time.deltaTime, 0, 0);
            myStar1.transform.position -= new Vector3(Time.deltaTime, 0, 0) * 4;
            myStar2.transform.position += new Vector3(Time.deltaTime, 0, 0) * 4;
        }
        else
        {
            myLine.transform.localScale -= new Vector3(Time.deltaTime, 0, 0);
            myStar1.transform.position += new Vector3(Time.deltaTime, 0, 0) * 4;
            myStar2.transform.position -= new Vector3(Time.deltaTime, 0, 0) * 4;
        }
	}
}
