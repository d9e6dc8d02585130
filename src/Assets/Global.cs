/*
 * Holds game-wide flags and a counter as static fields, so any script can read or set them without
 * a reference. Start resets the per-run flags, but TwoPlayer and collectcount are left untouched
 * and carry over between scenes.
 */
using UnityEngine;

public class Global : MonoBehaviour {



	public static bool TwoPlayer;
	public static bool gameEnd = false;

	public static int collectcount;

	public static bool lost1;

	public static bool getstar2;
	public static bool start2;
	public static bool lost2;

	public static bool getstar3;
	public static bool start3;


	// Use this for initialization
	void Start () {
		gameEnd = false;
		lost1 = false;
		getstar2 = false;
		start2 = false;
		lost2 = false;

		getstar3 = false;
		start3 = false;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
