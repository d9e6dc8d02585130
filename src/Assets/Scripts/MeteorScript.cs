/*
 * Starts a meteor falling toward negative z once player 1 is within 60 units ahead of it. The
 * meteor is recycled ahead of the players after it drops 30 behind player 1 or below z 0.
 */
using UnityEngine;

public class MeteorScript : MonoBehaviour {

	private float fallingspeed;
	public Transform myplayer1;
	public Transform myplayer2;
	private bool startfall;
	private float randomrange;
	private float midpos;
	private float direction;


	// Use this for initialization
	void Start () {
		direction = Random.Range(-0.2f,0.2f);
		startfall = false;
	}
	
	// Update is called once per frame
	void Update () {
	if(transform.position.z - myplayer1.transform.position.z < 60)
			startfall = true;

	if(startfall)
	{

		// Speed is capped at 0.3 units per frame, which is reached after about 1.2 s.
		if(fallingspeed < 0.3f)
			fallingspeed += Time.deltaTime /4; 
		else
			fallingspeed = 0.3f;
			
		randomrange = Random.Range(-40f,40f);
		midpos = (myplayer1.position.x + myplayer2.position.x)/2;
		transform.position += new Vector3(direction,0,-fallingspeed);
		if(myplayer1.transform.position.z - transform.position.z > 30 || transform.position.z < 0)
		{
			// The meteor respawns within 40 of the players' midpoint in x and 50 to 99 ahead of
			// player 1 in z. Its scale grows once player 1 is past 250, and past 400 it also moves
			// to player 1's height. At exactly 250 or 400 no branch matches, so the scale is kept.
			transform.position = new Vector3(midpos + randomrange , transform.position.y , myplayer1.position.z + 50 + Random.Range(0,50));
			fallingspeed = 0;
			direction = Random.Range(-0.4f , 0.4f);
			if(myplayer1.transform.position.z<250)
			{
				transform.localScale = new Vector3(0.2f,0.2f,0.2f);	
			}else if(myplayer1.transform.position.z >250 && myplayer1.transform.position.z<400)
			{
				transform.localScale = new Vector3(1f,1f,1f);
			}else if(myplayer1.transform.position.z >400)
			{
				transform.localScale = new Vector3(1f,1f,1f);
				transform.position = new Vector3(transform.position.x,myplayer1.position.y ,transform.position.z );
			}
		}
	
	}

}
}
