using UnityEngine;

public class CreditBackgroundFollow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Climbs 6.375 units per second and advances a quarter of upSpeed[0] along z.
		transform.position +=  new Vector3( 0, 6.375f * Time.deltaTime ,CharacterManager.upSpeed[0] * Time.deltaTime / 4);
	}
}
