using UnityEngine;

//the main camera's controller: follows the pair on the x-z plane, its height (y) grows with their spread
public class CameraManager : MonoBehaviour {

	static CameraManager _instance;
	public static CameraManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<CameraManager>();
			}
			return _instance;
		}
	}

	Transform myTr;
	Quaternion baseRot;
	Vector3 midPos;
	float height;
	float tiltX;

	readonly float HEIGHT_MIN = 50f;
	readonly float MIN_DIST = 15f;
	readonly float SPREAD_MOD = 0.5f;
	readonly float ZOOM_OUT_MOD = 1.2f;
	readonly float UP_OFFSET = 10f;
	readonly float END_ZOOM_HEIGHT = 100f;
	float followLerpRate = 3f;
	float heightLerpRate = 1f;

	static float zoomAmount, zoomTimer, zoomOutTimer;
	static float shakeAmount, shakeTimer;
	static float tiltXSet, tiltSpeed;

	void Awake () {
		myTr = transform;
		baseRot = myTr.rotation;
		midPos = myTr.position - Vector3.forward * UP_OFFSET;
		height = myTr.position.y;
		zoomAmount = zoomTimer = zoomOutTimer = 0;
		shakeAmount = shakeTimer = 0;
		tiltXSet = tiltSpeed = 0;
	}

	//called by CharacterManager every frame
	public void CameraUpdate () {
		Vector3 target = PairMid();
		for (int i = 0; i < CameraAttractor.attractors.Count; i++) {
			CameraAttractor attractor = CameraAttractor.attractors[i];
			if (attractor.active && Utility.Distance2D(attractor.transform.position, target) < attractor.range) {
				target = Vector3.Lerp(target, attractor.transform.position, attractor.pull);
			}
		}
		midPos = Vector3.Lerp(midPos, target, followLerpRate * Time.deltaTime);
		Utility.LerpApproach(ref height, HeightSet(), heightLerpRate);
		Utility.LerpApproach(ref tiltX, tiltXSet, tiltSpeed);

		if (zoomTimer > 0) zoomTimer -= Time.deltaTime;
		if (zoomOutTimer > 0) zoomOutTimer -= Time.deltaTime;
		Vector3 shake = Vector3.zero;
		if (shakeTimer > 0) {
			shakeTimer -= Time.deltaTime;
			shake = new Vector3(Random.Range(-shakeAmount, shakeAmount), 0, Random.Range(-shakeAmount, shakeAmount));
		}

		myTr.position = new Vector3(midPos.x, height, midPos.z + UP_OFFSET) + shake;
		myTr.rotation = baseRot * Quaternion.Euler(tiltX, 0, 0);
	}

	//puts the camera over the pair at once
	public void SetUpCamera () {
		midPos = PairMid();
		height = HeightSet();
		myTr.position = new Vector3(midPos.x, height, midPos.z + UP_OFFSET);
	}

	Vector3 PairMid () {
		return (CharacterManager.aTr.position + CharacterManager.bTr.position) / 2f;
	}

	float HeightSet () {
		float spread = Utility.Distance2D(CharacterManager.aTr.position, CharacterManager.bTr.position);
		float heightSet = HEIGHT_MIN + Mathf.Max(0, spread - MIN_DIST) * SPREAD_MOD;
		if (zoomOutTimer > 0) {
			heightSet = Mathf.Max(heightSet, HEIGHT_MIN + (CharacterManager.xDistMax - MIN_DIST) * SPREAD_MOD * ZOOM_OUT_MOD);
		}
		if (zoomTimer > 0) {
			heightSet -= zoomAmount;
		}
		return heightSet + CharacterManager.endZoomProcessRatio * END_ZOOM_HEIGHT;
	}

	//closer by amount for the seconds
	public static void Zoom (float amount, float seconds) {
		if (zoomTimer <= 0 || amount > zoomAmount) zoomAmount = amount;
		zoomTimer = Mathf.Max(zoomTimer, seconds);
	}

	//out to the widest spread for the seconds
	public static void ZoomOut (float seconds) {
		zoomOutTimer = Mathf.Max(zoomOutTimer, seconds);
	}

	public static void Shake (float amount, float seconds) {
		if (shakeTimer <= 0 || amount > shakeAmount) shakeAmount = amount;
		shakeTimer = Mathf.Max(shakeTimer, seconds);
	}

	public static void TiltX (float degrees, float speed) {
		tiltXSet = degrees;
		tiltSpeed = speed;
	}
}
