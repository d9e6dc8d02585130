/*
 * Fades a sprite in once the game reaches stage VI: after counting the delay down it raises alpha
 * by deltaTime/fullbrightTime each frame, so the fade takes about fullbrightTime seconds.
 */
using UnityEngine;

public class Lv5StationLightUp : MonoBehaviour {



	SpriteRenderer myRdr;

	float alpha = 0;
	Color myColor;

	public float delay = 0.0f;
	public float fullbrightTime = 1.0f;

	// Use this for initialization
	void Start () {
		myRdr = GetComponent<SpriteRenderer>();
		myColor = myRdr.color;
	}
	
	// Update is called once per frame
	void Update () {
		if(CharacterManager.gameStage == CharacterManager.STAGE.VI){
			if(delay > 0){
				delay -= Time.deltaTime;
			}else if(alpha < 1){
				alpha += Time.deltaTime/fullbrightTime;
			}
		}
		Utility.SetAlpha(ref myRdr, alpha);
	}
}
