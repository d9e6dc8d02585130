using UnityEngine;

public class ResolutionManager : MonoBehaviour {
	public static bool supportDevice = true;

	[SerializeField] Transform splashTr;

	int MAX_RESOLUTION_HEIGHT = 768;

	void Start () {
		if (supportDevice && Screen.height > MAX_RESOLUTION_HEIGHT) {
			// Keeps aspect ratio with integer division: 1920x1080 becomes 768 * 1920 / 1080 = 1365
			// wide.
			Screen.SetResolution (Mathf.FloorToInt (MAX_RESOLUTION_HEIGHT * Screen.width / Screen.height), MAX_RESOLUTION_HEIGHT, true);
			splashTr.localScale *= 0.65f;
		}
	}
}
