/*
 * Copies the alpha of a serialized center star sprite onto every SpriteRenderer on this object and
 * its children. It reapplies only when that alpha changes, and it disables the renderers while the
 * alpha is zero or below.
 */
using UnityEngine;

public class EndTowerLightUp : MonoBehaviour {
	SpriteRenderer[] myRdrs;

	[SerializeField]
	SpriteRenderer centerStarRdr;

	float alpha;
	void Start () {
		myRdrs = GetComponentsInChildren<SpriteRenderer> ();
		SetAlpha ();
	}

	void Update () {
		if (alpha != centerStarRdr.color.a) {
			alpha = centerStarRdr.color.a;
			SetAlpha ();
		}
	}

	void SetAlpha () {
		for (int i = 0; i < myRdrs.Length; i++) {
			Utility.SetAlpha (ref myRdrs[i], alpha);
			if(alpha <= 0 ) {
				myRdrs[i].enabled = false;
			}
			else {
				myRdrs[i].enabled = true;
			}
		}
	}
}
