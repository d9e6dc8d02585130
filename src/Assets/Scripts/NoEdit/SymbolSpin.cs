using UnityEngine;

public class SymbolSpin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spins about Y at 30 degrees per second, independent of the frame rate.
        transform.Rotate( 0 , Time.deltaTime * 30 , 0 );
	}
}
