using UnityEngine;

//the stars' power to fly: a gate takes it away for fallingTimer seconds (LevelGating), then it comes back
public class CharMove : MonoBehaviour {

	public static bool canFly = true;
	public static float fallingTimer;

	void Start () {
		canFly = true;
		fallingTimer = 0;
	}

	void Update () {
		if (!canFly) {
			if (fallingTimer > 0) {
				fallingTimer -= Time.deltaTime;
			} else {
				canFly = true;
			}
		}
	}
}
