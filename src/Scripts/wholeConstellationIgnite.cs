using UnityEngine;

//a constellation: wholeIsIgnited turns true once every constellationPuzzleStar under it is ignited
public class wholeConstellationIgnite : MonoBehaviour {

	public bool wholeIsIgnited;

	constellationPuzzleStar[] stars;

	void Start () {
		stars = GetComponentsInChildren<constellationPuzzleStar>();
	}

	void Update () {
		if (wholeIsIgnited || stars.Length == 0) {
			return;
		}
		for (int i = 0; i < stars.Length; i++) {
			if (!stars[i].isIgnited) {
				return;
			}
		}
		wholeIsIgnited = true;
	}
}
