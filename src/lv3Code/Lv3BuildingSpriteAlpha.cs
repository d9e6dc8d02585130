/*
 * Each frame copies one of the parent LightUpBuilding's alpha channels onto this sprite, chosen by
 * mySpriteType.
 */
using UnityEngine;

public class Lv3BuildingSpriteAlpha : MonoBehaviour {

	public enum SPRITE_TYPE {DARK, NORM, FLASH};
	
	public SPRITE_TYPE mySpriteType;
	
	private LightUpBuilding buildingScript;
	private SpriteRenderer myRdr;
	
	/// <summary>
	/// Must match LightUpBuilding's DARK, NORM and FLASH indices 0, 1 and 2.
	/// </summary>
	private const int DARK = 0, NORM = 1, FLASH = 2;
	
	void Start () {
		buildingScript = GetComponentInParent<LightUpBuilding>();
		myRdr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
		switch(mySpriteType){
		case SPRITE_TYPE.DARK:
			Utility.SetAlpha(ref myRdr, buildingScript.alpha[DARK]);
			break;
		case SPRITE_TYPE.FLASH:
			Utility.SetAlpha(ref myRdr, buildingScript.alpha[FLASH]);
			break;
		case SPRITE_TYPE.NORM:
			Utility.SetAlpha(ref myRdr, buildingScript.alpha[NORM]);
			break;
		}
		
	}
	
}
