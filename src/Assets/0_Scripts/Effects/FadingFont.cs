using UnityEngine;

/// <summary>
/// Both Unity callbacks have empty bodies, so this component does nothing per frame.
/// </summary>
public class FadingFont : MonoBehaviour {
	Color fadeColor;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
