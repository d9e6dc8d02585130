/*
 * Each frame hands the static alphaMode to Utility.Approach with a target of 1 while isShowing,
 * else 0; all instances share that one value.
 */
using UnityEngine;

public class iOSSelectLevelAlphaManager : MonoBehaviour {
public static float alphaMode;
public bool isShowing = false;
	void Update(){
		if (isShowing == true)
			Utility.Approach (ref alphaMode, 1, 1);
		else
			Utility.Approach (ref alphaMode, 0, 1);
	}
}
