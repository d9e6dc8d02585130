/*
 * Each frame, snaps either character back to y = 0 when it has left that plane, keeping its x and
 * z, and logs which one only in the macOS editor.
 */
using UnityEngine;

public class FixCharYPos : MonoBehaviour {

	Transform aTr;
	Transform bTr;
	// Use this for initialization
	void Start () {
		aTr = Utility.GetATr ();
		bTr = Utility.GetBTr ();
	}
	
	// Update is called once per frame
	void Update () {
		if(aTr.position.y != 0){
			FixYPos( ref aTr );
			if( Application.platform == RuntimePlatform.OSXEditor ) Debug.Log( "Char 1 y != 0" );
		}
		if(bTr.position.y != 0){
			FixYPos( ref bTr );	
			if( Application.platform == RuntimePlatform.OSXEditor ) Debug.Log( "Char 2 y != 0" );
		}
	}

	void FixYPos( ref Transform myTr ){
		myTr.position = new Vector3 (myTr.position.x, 0, myTr.position.z);
	}


}
