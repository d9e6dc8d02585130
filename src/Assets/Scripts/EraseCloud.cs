/*
 * Turns this cloud's particle emission off once player 2 comes within 20 units or player 1 within
 * 30. Nothing in this class turns it back on.
 */
using UnityEngine;

public class EraseCloud : MonoBehaviour {

	public Transform myPlayer1;
	public Transform myPlayer2;
	bool moveaway;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Vector3.Distance(myPlayer2.transform.position,transform.position) < 20 ||
			Vector3.Distance(myPlayer1.transform.position,transform.position) < 30)
			{
				GetComponent<ParticleSystem>().enableEmission = false;
			}
	}
	void OnParticleCollision(GameObject other)
	{
		if(other.tag == "Player")
				{
		
				}
	}
}
