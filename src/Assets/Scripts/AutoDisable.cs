/*
 * Removes this object once CharacterManager.gameStage reaches disableStage or the transform from
 * Utility.GetATr passes destroyMark along z. In test levels it is destroyed and unused assets
 * unloaded at once; otherwise the stage path first counts down delay, while the mark path hands
 * the transform to DelayedDestroy.DissectAndDestroy immediately.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour {
	public CharacterManager.STAGE disableStage;
	[SerializeField] float delay;
	[SerializeField] Transform destroyMark;
	Transform aTr;

	/// <summary>
	/// Set by every removal path, so neither branch in LateUpdate fires a second time.
	/// </summary>
	bool destroyStarted;
	int forLopPerFrameMax = 30;

	// Use this for initialization
	void Start () {
		aTr = Utility.GetATr ();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (!destroyStarted && CharacterManager.gameStage >= disableStage) {
			if (TestManager._TestLevel != 0) {
				DestroyInOneFrame ();
			} else {
				DestroyCountDown ();
			}
		}

		if (!destroyStarted && destroyMark != null) {
			if (aTr.position.z > destroyMark.position.z) {
				if (TestManager._TestLevel != 0) {
					DestroyInOneFrame ();
				} else {
					DelayedDestroy.DissectAndDestroy (transform);
					destroyStarted = true;
				}
			}
		}
	}

	void DestroyCountDown () {
		// delay is spent frame by frame; with delay 1.5 at 60 fps the removal comes after about 90
		// frames.
		if (delay > 0f) {
			delay -= Time.deltaTime;
		} else {
			DelayedDestroy.DissectAndDestroy (transform);
			destroyStarted = true;
		}
	}

	void DestroyInOneFrame () {
		Destroy (gameObject);
		Resources.UnloadUnusedAssets ();
		destroyStarted = true;
	}
}
