/*
 * Publishes circle unlock flags as statics that other scripts read. Start caches the circle marker
 * z values, and Update latches Circle1 and Circle2 once player A passes 200 beyond a mark.
 */
using UnityEngine;

public class SnowLevelCircleManager : MonoBehaviour 
{
	public static bool Circle1Unlocked;
	public static bool Circle2Unlocked;
	public static bool Circle3Unlocked;

	float Circle1Mark, Circle2Mark, Circle3Mark;

	Transform[] playerTr = new Transform[2];
	
	readonly int ch1N = 0, ch2N = 1;

	// Use this for initialization
	void Start () 
	{
		playerTr 	[ch1N] = Utility.GetATr ();
		playerTr 	[ch2N] = Utility.GetBTr ();

		Circle1Mark = GameObject.Find("Circle1Mark").transform.position.z;
		Circle2Mark = GameObject.Find("Circle2Mark").transform.position.z;
		Circle3Mark = GameObject.Find("Circle3Mark").transform.position.z;
	}

	/// <summary>
	/// Statics outlive scene reloads, so this reset is the only shown way to relock the circles.
	/// </summary>
	public static void StaticValueInitialize()
	{
		Circle1Unlocked = false;
		Circle2Unlocked = false;
		Circle3Unlocked = false;
	}

	// Update is called once per frame
	void Update () 
	{
		// Only player A's z is tested. The flags are never cleared in Update, and Circle3Unlocked
		// is not set here.
		if (playerTr [ch1N].position.z > Circle1Mark + 200)
			Circle1Unlocked = true;
		if (playerTr [ch1N].position.z > Circle2Mark + 200)
			Circle2Unlocked = true;
	}
}
