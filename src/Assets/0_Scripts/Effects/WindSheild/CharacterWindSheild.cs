/*
 * A character's wind shield: it reparents under parentTr, faces away from the blizzard's current
 * direction, and picks its target alpha from wind, input and both characters' positions.
 */
using UnityEngine;

public class CharacterWindSheild : WindSheild {
	[SerializeField] Transform parentTr;
	[SerializeField] bool isATr = true;
	private Transform aTr;
	private Transform bTr;

	public override void Start ()
	{
		base.Start ();
		aTr = Utility.GetATr ();
		bTr = Utility.GetBTr ();
		myTr.parent = parentTr;
		myTr.localPosition = Vector3.zero;
	}

	public override void Direction ()
	{
		float xEuler;
		if (isATr) {
			xEuler = CharacterManager.upSpeed[0] * 0.5f;
		} else {
			xEuler = CharacterManager.upSpeed[1] * 0.5f;
		}
		xEuler = 0;
		// Directions other than RIGHT and LEFT leave the rotation unchanged.
		if (SnowLevelManager.directionState == SnowLevelManager.DIRECTION.RIGHT) {
			myTr.localEulerAngles = new Vector3 (90, 180 + (10 + xEuler), 0);
		} else if (SnowLevelManager.directionState == SnowLevelManager.DIRECTION.LEFT) {
			myTr.localEulerAngles = new Vector3 (90, -(10 + xEuler), 0);
		}
	}

	public override void SetAlphaSet ()
	{
		if (SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.BLOW) {
			// The A shield is full when input points into the wind and A is on that side of B,
			// hidden when input goes with the wind, and otherwise shown at unholdAlpha.
			if (isATr) {
				if ((CharacterManager.InputLeft () && SnowLevelManager.BlowingRightward () && aTr.position.x < bTr.position.x
					|| (CharacterManager.InputRight () && !SnowLevelManager.BlowingRightward () && aTr.position.x > bTr.position.x))) {
					_alphaSet = alphaMaxA;
				} else if ((CharacterManager.InputLeft () && !SnowLevelManager.BlowingRightward () )
						   || (CharacterManager.InputRight () && SnowLevelManager.BlowingRightward ())) {
					_alphaSet = 0;
				} else {
					_alphaSet = unholdAlpha;
				}
			} else {
				// The B shield shows faintly only when A is more than 2 units downwind of B;
				// otherwise it is hidden.
				if ((aTr.position.x > bTr.position.x + 2 && SnowLevelManager.BlowingRightward () )
					|| (aTr.position.x < bTr.position.x - 2 && !SnowLevelManager.BlowingRightward ())) {
					_alphaSet = alphaMaxB;
				} else {
					_alphaSet = 0;
				}
			}
		} else {
			// No blowing means no shield for either character.
			_alphaSet = 0;
		}
	}
}
