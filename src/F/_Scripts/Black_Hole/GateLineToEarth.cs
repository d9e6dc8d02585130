/*
 * Once the sibling LightStar leaves its NONE state, this spawns a single line object at this
 * object's x and y on the z = 0 plane, stretched along z.
 */
using UnityEngine;

public class GateLineToEarth : MonoBehaviour {
	Transform myTr;
	bool establishedLine;

	public Transform linePrefab;

	LightStar myLightScript;

	// Use this for initialization
	void Start () {
		myTr = transform;
		myLightScript = myTr.GetComponent<LightStar> ();
	}
	
	// Update is called once per frame
	void Update () {
		// establishedLine ensures the line is created only once, even if the state changes again.
		if (! establishedLine && myLightScript.myState != LightStar.STATE.NONE) {
						establishedLine = true;
						Vector3 lineOriPos = new Vector3 (myTr.position.x, myTr.position.y, 0f);
						Transform lineClone = Instantiate (linePrefab, lineOriPos, Quaternion.identity) as Transform;
						// The z scale is 2z - 4; for example, a star at z = 12 gives a scale of
						// 20.
						lineClone.localScale = new Vector3 (lineClone.localScale.x, lineClone.localScale.y, 2 * myTr.position.z - 4);
				}
	}
}
