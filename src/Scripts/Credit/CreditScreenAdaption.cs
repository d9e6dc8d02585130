/*
 * Scales the credits by the width ratio s and shifts the camera x by 400 × (1 − s): s = 0.8 gives
 * x = 80.
 */
using UnityEngine;

public class CreditScreenAdaption : MonoBehaviour
{
	[SerializeField] Transform creditContentTr;
	[SerializeField] Transform cameraTr;

	void Start()
	{
		float s = Utility.widthRatioComparedToIphone5;
		creditContentTr.localScale = new Vector3 (s, s, 1f);

		float x = 400f * (1f - s);
		cameraTr.localPosition = new Vector3 (x, 0, 0);

	}
}
