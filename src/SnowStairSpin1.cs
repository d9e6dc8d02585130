using UnityEngine;

/// <summary>
/// This component adds no behaviour, because both Unity callbacks are empty.
/// </summary>
public class SnowStairSpin1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
	
}
