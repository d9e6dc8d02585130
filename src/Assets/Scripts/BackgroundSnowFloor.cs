/*
 * Lights up a floor segment as part of a chain. A floor with no prevSnowFloor activates once the
 * circle its z falls in is unlocked, and each later floor activates after its predecessor does.
 * Each activation follows a short delay. Once active, the floor grows and fades a symbol, fades
 * its normal sprites out and its lighted sprites in.
 */
using UnityEngine;

public class BackgroundSnowFloor : MonoBehaviour {

	public bool activated;
	public GameObject prevSnowFloor;

	SpriteRenderer[] myLightedFloors, myNormalFloors;

	bool myCircleStatus;
	/// <summary>
	/// The first floor in a chain counts this down at half speed (0.8 s); chained floors take 0.4
	/// s.
	/// </summary>
	float waitTime = 0.4f;

	float originalAlpha;

	float Circle1Mark, Circle2Mark, Circle3Mark;

	// Use this for initialization
	void Start () 
	{
		activated = false;
		
		myLightedFloors 	= this.transform.Find ("Lighted").GetComponentsInChildren<SpriteRenderer>();
		myNormalFloors 		= this.transform.Find ("Normal").GetComponentsInChildren<SpriteRenderer>();
		
		// Requires at least one sprite under "Normal".
		originalAlpha = myNormalFloors [0].color.a;

		Circle1Mark = GameObject.Find("Circle1Mark").transform.position.z;
		Circle2Mark = GameObject.Find("Circle2Mark").transform.position.z;
		Circle3Mark = GameObject.Find("Circle3Mark").transform.position.z;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Picks the highest mark the floor's z exceeds. Below Circle1Mark the status keeps its
		// previous value, which starts false.
		if (this.transform.position.z > Circle3Mark)
			myCircleStatus = SnowLevelCircleManager.Circle3Unlocked;
		else if (this.transform.position.z > Circle2Mark)
			myCircleStatus = SnowLevelCircleManager.Circle2Unlocked;
		else if (this.transform.position.z > Circle1Mark)
			myCircleStatus = SnowLevelCircleManager.Circle1Unlocked;

		// Until activation, lighted sprites are forced fully transparent every frame.
		if (activated == false)
			foreach (SpriteRenderer spr in myLightedFloors)
				spr.color = new Color (spr.color.r, spr.color.g, spr.color.b, 0f);


		if (prevSnowFloor == null) 
		{
			if (myCircleStatus) 
			{
				if (waitTime > 0f)
					waitTime -= Time.deltaTime / 2f;
				else
					activated = true;
			}
		} 
		else if (prevSnowFloor.GetComponent<BackgroundSnowFloor> ().activated) 
		{
			if (waitTime > 0f)
				waitTime -= Time.deltaTime;
			else
				activated = true;
		}

		if (activated) 
		{
			// The symbol grows 10 units per second in x and y. Past scale 6 its alpha drops 1.3
			// per second, so a symbol starting at scale 1 begins fading after 0.5 s.
			this.transform.Find("Lighted").Find("ActiveSymbol").Find("SnowSymbolLight").transform.localScale += new Vector3(Time.deltaTime * 10, Time.deltaTime * 10, 0);
			if(this.transform.Find("Lighted").Find("ActiveSymbol").Find("SnowSymbolLight").transform.localScale.x > 6)
				this.transform.Find("Lighted").Find("ActiveSymbol").Find("SnowSymbolLight").GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0 , Time.deltaTime * 1.3f);
			
			// Both fades run at 1 alpha per second, so the cross-fade takes about 1 s; the last
			// step can overshoot 0 or 1.
			foreach (SpriteRenderer spr in myNormalFloors)
					if (spr.color.a > 0f)
							spr.color -= new Color (0, 0, 0, Time.deltaTime);
			foreach (SpriteRenderer spr in myLightedFloors)
				if (spr.color.a < 1f)
					spr.color += new Color (0, 0, 0, Time.deltaTime);
		}
	}


}
