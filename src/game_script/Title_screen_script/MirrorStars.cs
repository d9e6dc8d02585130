using UnityEngine;

/// <summary>
/// Exposes two pairs of Transform slots for inspector assignment.
/// </summary>
public class MirrorStars : MonoBehaviour {
	
	public Transform aTr;
	public Transform aTr2;
	
	public Transform bTr;
	public Transform bTr2;

	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
