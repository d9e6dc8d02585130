/*
 * Raises a sprite's alpha to 1 whenever a shooting light exists and this sprite is at most 200
 * units ahead of it in z, then lets the alpha settle at half speed to a random level between 0.5
 * and 0.7.
 */
using UnityEngine;

public class SnowPillarBottomLight : MonoBehaviour {
	
	private float WaitTimer;
	private float myAlpha;
	private float RandomAlpha;
	private float StartTimer;
	private bool DoShine;
	private bool ShineDone;
	private Color myColor;
	// Use this for initialization
	void Start ()
	{
		StartTimer = 2.7f;
		WaitTimer = 2f;
		myAlpha = GetComponent<SpriteRenderer>().color.a;
		RandomAlpha = Random.Range(0.5f,0.7f);
		myColor = GetComponent<SpriteRenderer>().color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		GetComponent<SpriteRenderer>().color = new Color(myColor.r,myColor.g,myColor.b,myAlpha);
		
		if(GameObject.Find("shootinglight(Clone)")!=null)
		{
			if(transform.position.z-GameObject.Find("shootinglight(Clone)").transform.position.z<=200f)
			{
				DoShine = true;
				// While the light is in range this runs every frame, so the settle target is
				// rolled again on each frame.
				RandomAlpha = Random.Range(0.5f,0.7f);
			}
		}
					
		if(DoShine){
			if(myAlpha<1f)myAlpha+=Time.deltaTime;
			else{DoShine = false;ShineDone = true;}	
		}
		if(ShineDone)
		{
			if(myAlpha>RandomAlpha)myAlpha-=Time.deltaTime/2f;
			else ShineDone =false;
		}
	}
}
