using UnityEngine;

//a level III sublevel: SublevelActivated turns true, and stays, once every Lv3SubLevelStatus under it has finished its interaction
public class Level3SublevelManager : MonoBehaviour {

	public bool SublevelActivated;

	Lv3SubLevelStatus[] statusScripts;

	void Start () {
		statusScripts = GetComponentsInChildren<Lv3SubLevelStatus>();
	}

	//after Update and coroutines, so a status set this frame is seen before Lv3SubLevelActivated rewrites it
	void LateUpdate () {
		if (SublevelActivated || statusScripts.Length == 0) {
			return;
		}
		bool allFinished = true;
		for (int i = 0; i < statusScripts.Length; i++) {
			if (!statusScripts[i].InteractionFinished) {
				allFinished = false;
				break;
			}
		}
		SublevelActivated = allFinished;
	}
}
