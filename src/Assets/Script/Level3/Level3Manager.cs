using UnityEngine;

//level III's progress: myLv3Stage advances as each sublevel's Level3SublevelManager.SublevelActivated turns true
public class Level3Manager : MonoBehaviour {

	public enum Level3Stage {Sublevel0, Sublevel1, Sublevel2, Sublevel3, Sublevel4, Sublevel5}

	public static Level3Stage myLv3Stage;

	Level3SublevelManager[] sublevels;

	void Awake () {
		myLv3Stage = Level3Stage.Sublevel0;
	}

	void Start () {
		sublevels = FindObjectsOfType<Level3SublevelManager>();
	}

	void Update () {
		int activatedCount = 0;
		for (int i = 0; i < sublevels.Length; i++) {
			if (sublevels[i].SublevelActivated) {
				activatedCount ++;
			}
		}
		Level3Stage stage = (Level3Stage)Mathf.Min(activatedCount, (int)Level3Stage.Sublevel5);
		if (stage > myLv3Stage) {
			myLv3Stage = stage;
		}
	}
}
