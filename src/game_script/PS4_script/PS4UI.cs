/*
 * Fades a keyboard-arrow hint sprite in while the tracked transform is at z of 2 or less and
 * within 30 units in x, and fades it out otherwise. The result is written as the sprite's alpha
 * each frame.
 */
using UnityEngine;

public class PS4UI : MonoBehaviour {
	
	Transform myTr;
	public Transform aTr;
	SpriteRenderer myRdr;
	
	float alpha = 0f;
	
	bool landed = false;
	
	float showHeight = 2f;
	float turnOffHeight = 20f;
	
	float showWidth = 30f;
	
	bool showHint = true;

	// Use this for initialization
	void Start () {
		myTr = transform;
		
		aTr = Utility.GetATr();

		myRdr = myTr.Find("KeyboardArrow").GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
		float dx = Mathf.Abs(myTr.position.x - aTr.position.x);
		
		if(aTr.position.z > showHeight || dx > showWidth || !showHint){
			Utility.Approach(ref alpha, 0f, 1f);
		}else{
			Utility.Approach(ref alpha, 1f, 1f);
			landed = true;
		}
		
		// The hint is only moved to the tracked x while it is fully faded and not landed, so it
		// never slides across the screen while visible.
		if(!landed && alpha <= 0){
			myTr.position = new Vector3(aTr.position.x, myTr.position.y, myTr.position.z);
		}
		
		if(aTr.position.z > showHeight)landed = false;
		
		myRdr.color = new Color(1f, 1f, 1f, alpha);
	}
}
