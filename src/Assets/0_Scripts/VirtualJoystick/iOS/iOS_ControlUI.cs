/*
 * Hint graphic built on ControlUI that sits 50 units below the main camera and cross-fades two
 * sprites.
 */
using UnityEngine;

public class iOS_ControlUI : ControlUI {
	float alphaModSet;
	float alphaMod;
	[SerializeField] SpriteRenderer[] mySprites = new SpriteRenderer[2];
	float sp = 2;

	public override void SetSprite(){
	}
	public override void SetUIPos(){
		myTr.position = new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y - 50, Camera.main.transform.position.z);
	}

	/// <summary>
	/// While shown, sprite 0 gets alphaMod times sin(2t) and sprite 1 alphaMod times one minus
	/// that, with a period near 3.14 s; at sin 0.5 both get half.
	/// </summary>
	public override void SetAlphaEngine (){
				if (showHint == true) {
						alphaModSet = 1;
						alphaSet = Mathf.Sin (sp * Time.time);
				} else {	
						alphaModSet = 0;
						alphaSet = 0;
				}
				// The lerp ratio climbs fast while showing and slowly otherwise, so alphaMod fades
				// out more gently.
				if (showHint == true)
						Utility.Approach (ref toAlphaSetRatio, 1, 1);
				else
						Utility.Approach (ref toAlphaSetRatio, 1, 0.02f);
				alphaMod = Mathf.Lerp (alphaMod, alphaModSet, toAlphaSetRatio);
				alpha = alphaSet;
				Utility.SetAlpha (ref mySprites [0], alphaMod * alpha);
				Utility.SetAlpha (ref mySprites [1], alphaMod * (1 - alpha));
		}
}
