/*
 * After Level3Finished.isFinished, fades the child sprite out at 0.5 alpha per second.
 */
using UnityEngine;

public class Lv3DarkCloudClear : MonoBehaviour {

	private SpriteRenderer myRdr;
	private Color myColor;
	private float ALPHA_SP = 0.5f;
	
	/// <summary>
	/// Reads and writes the renderer's alpha directly, keeping the RGB captured in Start.
	/// </summary>
	float alpha {
		set {
			myRdr.color = new Color(myColor.r, myColor.g, myColor.b, value);
		}
		get {
			return myRdr.color.a;
		}
	}
	
	void Start () {
		myRdr = GetComponentInChildren<SpriteRenderer>();
		myColor = myRdr.color;
	}
	
	void Update () {
		
		if (Level3Finished.isFinished) {
			if (alpha > 0) {
				alpha -= Time.deltaTime*ALPHA_SP;
			}
		}
		
	}
}
