/*
 * Fades myRdr in when ResolutionManager.supportDevice is false and hides it instantly when true.
 */
using UnityEngine;

public class DeviceWarning : MonoBehaviour {
	[SerializeField] SpriteRenderer myRdr;

	float alpha;

	void Update () {
		if (ResolutionManager.supportDevice) {
			alpha = 0f;
		} else {
			Utility.Approach (ref alpha, 1f, 1f);
		}

		Utility.SetAlpha (ref myRdr, alpha);
	}
}
