using UnityEngine;

public class Lv3BackgroundClear : MonoBehaviour {

	private SpriteRenderer myRdr;
	private float alphaSp = 0.2f;
	
	// Use this for initialization
	void Start () {
		myRdr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (CharacterManager.gameStage == CharacterManager.STAGE.IV) {
			// Fades only in stage IV at 0.2 per second, about five seconds from opaque.
			if (myRdr.color.a > 0) {
				myRdr.color -= new Color(0, 0, 0, alphaSp*Time.deltaTime);
			}
		}
	}
}
