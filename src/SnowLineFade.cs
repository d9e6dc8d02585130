/*
 * Fades a sprite in while both assigned stair stars are lit and out otherwise. Once its parent
 * symbol is activated or the circle section it sits in is unlocked, it fades the sprite out after
 * a half-second delay.
 */
using UnityEngine;

public class SnowLineFade : MonoBehaviour
{
	
	//FOR BOTTOM LINE.
	public Transform myStairStar1;
	public Transform myStairStar2;
	private Color myColor;
	private float waitFadetime;
	
	private bool myCircleStatus;
	private float Circle1Mark;
	private float Circle2Mark;
	private float Circle3Mark;
	
	//============
	
	void Start () 
	{
		myColor = GetComponent<SpriteRenderer>().color;
		myColor = new Color(myColor.r,myColor.g,myColor.b,0f);
		
		
		waitFadetime = 0.5f;
		
		Circle1Mark = GameObject.Find("Circle1Mark").transform.position.z;
		Circle2Mark = GameObject.Find("Circle2Mark").transform.position.z;
		Circle3Mark = GameObject.Find("Circle3Mark").transform.position.z;
	}
	
	void Update () 
	{
		// The colour from the previous frame is applied first, so changes made below show one
		// frame later.
		GetComponent<SpriteRenderer>().color = myColor;
		
		//If they are both lighted,the alpha of the sprite will trun up to 1
		if(myStairStar1.GetComponent<SpriteRenderer>().color.a>0.1f && 
			myStairStar2.GetComponent<SpriteRenderer>().color.a>0.1f)
		{
			if(myColor.a<1f)myColor += new Color(0f,0f,0f,Time.deltaTime*3f);
		}
		else if(myColor.a>0f)
			myColor -= new Color(0f,0f,0f,Time.deltaTime*3f);
		
		//Set Circle Linetype
		if(transform.position.z>Circle3Mark)myCircleStatus = SnowLevelCircleManager.Circle3Unlocked;
		else if(transform.position.z>Circle2Mark)myCircleStatus = SnowLevelCircleManager.Circle2Unlocked;
		else if(transform.position.z>Circle1Mark)myCircleStatus = SnowLevelCircleManager.Circle1Unlocked;
		
		if(transform.parent.GetComponent<SnowLevelActiveSymbol>().activated||myCircleStatus)
		{
			// If both stars stay lit after the delay, the 3-per-second fade-in and the
			// 5-per-second fade-out both apply, for a net drop of 2 per second.
			if(waitFadetime>0)waitFadetime-=Time.deltaTime;
			else if(myColor.a>0f)myColor -= new Color(0f,0f,0f,Time.deltaTime*5f);
		}
	}
}
