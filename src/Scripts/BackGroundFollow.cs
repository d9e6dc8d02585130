/*
 * Keeps the background a set x distance from the midpoint of the two players once that midpoint
 * passes x 130, staying on whichever side of the midpoint it currently is.
 */
using UnityEngine;

public class BackGroundFollow : MonoBehaviour {

	readonly int A = 0, B = 1;
	public Transform[] playerTr = new Transform[2];
	Transform myTr;
	public float DifferValue = 120f;
	public float tempDiffer = 80f;
	Vector3 centerPosition;
	float DistX;
	float DistY;
		
	// Use this for initialization
	void Start () {
        myTr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		centerPosition=(playerTr[A].position+playerTr[B].position)/2;
		DistX= centerPosition.x-myTr.position.x;

        if (centerPosition.x > 130)
        {
            Debug.Log(tempDiffer);
            if (Mathf.Abs(DistX) < DifferValue)
            {
                // The gap grows by one unit per second while the background is within DifferValue
                // of the midpoint, and goes back to 80 whenever the midpoint is at or below x 130.
                tempDiffer += Time.deltaTime;
            }
            if (DistX > 0)
            {
                myTr.position = new Vector3(centerPosition.x - tempDiffer, myTr.position.y, myTr.position.z);
            }
            else
            {
                myTr.position = new Vector3(centerPosition.x + tempDiffer, myTr.position.y, myTr.position.z);
            }
        }
        else
        {
            tempDiffer = 80f;
        }
    }
}
