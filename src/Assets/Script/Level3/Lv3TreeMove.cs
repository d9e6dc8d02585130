/*
 * Raises this object toward a height chosen from the current Level3Manager stage, and fades two
 * tree sprites based on how high it has risen. The object only moves up, at 3 units per second,
 * and never down.
 */
using UnityEngine;

public class Lv3TreeMove : MonoBehaviour {

	float targetY;
	public float SubLevel0Y;
	public float SubLevel1Y;
	public float SubLevel2Y;
	public float SubLevel3Y;
	public float SubLevel4Y;
	public float SubLevel5Y;

	GameObject TreeA;
	GameObject TreeB;
	GameObject TreeC;
	GameObject TreeD;


	// Use this for initialization
	void Start () {
		// These names must match scene objects; GameObject.Find returns null if no active object
		// has that name.
		TreeA = GameObject.Find ("tree_blur_A");
		TreeB = GameObject.Find ("tree_blur_B-");
		TreeC = GameObject.Find ("tree_lightup_A");
		TreeD = GameObject.Find ("tree_lightup_B");

	}
		
	// Update is called once per frame
	void Update () {
		//根据主视角变化改变树的位置
		if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel0) {
			targetY = SubLevel0Y;
		}
		else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel1) {
			targetY = SubLevel1Y;
		}
		else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel2) {
			targetY = SubLevel2Y;
		}
		else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel3) {
			targetY = SubLevel3Y;
		}
		else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel4) {
			targetY = SubLevel4Y;
		}
		else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel5) {
			targetY = SubLevel5Y;
		}

		// The stage's configured height is offset by 500 before comparing, so the object stops 500
		// units below it.
		targetY -= 500f;
		if (transform.position.y < targetY) {
			transform.position += new Vector3 (0f, Time.deltaTime * 3f, 0f);
		}

		// Alpha is linear in height. With SubLevel0Y 0 and SubLevel2Y 100, a height of 50 gives
		// TreeB alpha 0.5. TreeC works the same way between SubLevel2Y and SubLevel3Y.
		TreeB.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, (transform.position.y-SubLevel0Y) / (SubLevel2Y - SubLevel0Y));
		TreeC.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, (transform.position.y-SubLevel2Y) / (SubLevel3Y-SubLevel2Y));

	}
}
