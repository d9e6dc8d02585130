using UnityEngine;

//shows on screen where this intended world target is: while enabled, pointerTr (a marker on an overlay canvas) sits at its screen point, kept inside the screen's edges
public class IntentionWorldtoScreen : MonoBehaviour {

	public Transform pointerTr;
	public float edge = 40f;

	Transform myTr;

	void Start () {
		myTr = transform;
	}

	void OnEnable () {
		if (pointerTr != null) pointerTr.gameObject.SetActive(true);
	}

	void OnDisable () {
		if (pointerTr != null) pointerTr.gameObject.SetActive(false);
	}

	void Update () {
		if (pointerTr == null) return;
		Vector3 screenPos = Utility.cam.WorldToScreenPoint(myTr.position);
		pointerTr.position = new Vector3(Mathf.Clamp(screenPos.x, edge, Screen.width - edge), Mathf.Clamp(screenPos.y, edge, Screen.height - edge), 0);
	}
}
