//BasePlay
using UnityEngine;

public class BlackFadeFollow : MonoBehaviour {
	public Transform myLandscape;
	public Transform myCamera;
	public float boundaryRange=400;
	float BlackFadeAlpha;
	float myXdiff;
	SpriteRenderer myRdr;
	Transform myTr;
	
	void Start () {
		myRdr = GetComponent<SpriteRenderer>();
		myRdr.enabled = true;
		myTr = transform;
	}
	
	void Update () {
		// Xdiff is the gap between the players' midpoint and the landscape, as computed by
		// BackgroundBoundary.
		myXdiff = myLandscape.GetComponent<BackgroundBoundary>().Xdiff;
		myTr.position = new Vector3(myCamera.position.x, -100, myCamera.position.z);
		myRdr.color = new Color (0,0,0, BlackFadeAlpha);
		if(myXdiff > boundaryRange){
			// Darkens past the boundary: Xdiff 450 gives 0.5, and Xdiff 500 gives full black; the
			// value is applied next frame.
			BlackFadeAlpha = (myXdiff - boundaryRange)/100;
		}else{
			BlackFadeAlpha = 0;
		}
	}
}
