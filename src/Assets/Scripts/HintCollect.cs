/*
 * Places a hint at the edge of the view in the direction of the nearest star. A rotating lens
 * sprite fades in while that star is off screen and fades out once it is visible. Each frame, the
 * line through the player and the nearest star is cut against the view bounds, taken in world x
 * and z from viewport corners at depth 50.
 */
using UnityEngine;

public class HintCollect : MonoBehaviour {

	public Transform myplayer;
	public Transform mylens;
	public Transform starParent;
	public Transform[] stars;
	private Behaviour halo;
	private float slope;
	private float refslope;
	
	private float zdiff;
	private float xdiff;
	float hintalpha;
	// Use this for initialization
	void Start () {

		halo = transform.GetComponent("Halo") as Behaviour;
		
		// The stars are copied once from starParent's children. Destroyed ones compare equal to
		// null and are skipped by MinValue.
		stars = new Transform[starParent.childCount];
		int i = 0;
		foreach(Transform star in starParent)
		{
			stars[i] = star;
			i++;
		}
		hintalpha = 0;
}
	// Update is called once per frame
	void Update () {

		// This is the slope from the player to the view's corner. A steeper line to the star
		// leaves through the top or bottom edge, and a flatter one leaves through a side.
		refslope = Mathf.Abs((Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 50)).z - myplayer.position.z)/(Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 50)).x - myplayer.position.x));

		slope = (stars[MinValue (stars)].position.z - myplayer.position.z)/(stars[MinValue (stars)].position.x - myplayer.position.x);
		// These are the line's intercepts, so that along it z = x*slope + zdiff and x = z/slope +
		// xdiff.
		zdiff = stars[MinValue (stars)].position.z - stars[MinValue (stars)].position.x * slope;
		xdiff = stars[MinValue (stars)].position.x - stars[MinValue (stars)].position.z/slope;

			if(Mathf.Abs(slope)>=refslope)
			{
				// When the star is ahead in z, the hint sits where the line meets the far z edge.
				if(stars[MinValue (stars)].position.z - myplayer.position.z > 0)
				{
				transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 50)).z/slope + xdiff,
				                                 Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 50)).y, 
				                                 Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 50)).z);
			}
		}

			if(Mathf.Abs(slope)< refslope)
			{
			if(stars[MinValue (stars)].position.x - myplayer.position.x > 0)
				{
			transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 50)).x,
			                                 Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 50)).y, 
			                                 Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 50)).x * slope + zdiff);
				}
		}

		// When the star is to the left, the line is cut at the left x edge. The star-behind case
		// below uses the same corner for the near z edge.
		if(Mathf.Abs(slope)< refslope)
		{
			if(stars[MinValue (stars)].position.x - myplayer.position.x < 0)
			{
				transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 50)).x ,
				                                 Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 50)).y,
				                                 Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 50)).x * slope + zdiff);
			}
		}

		if(Mathf.Abs(slope)>= refslope)
		{
			if(stars[MinValue (stars)].position.z - myplayer.position.z < 0)
			{
				transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 50)).z/slope + xdiff,
				                                 Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 50)).y, 
				                                 Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 50)).z);
			}
		}
	// The alpha is applied before it is updated, so the lens shows the previous frame's value.
	mylens.GetComponent<SpriteRenderer>().color = new Color(mylens.GetComponent<SpriteRenderer>().color.r,mylens.GetComponent<SpriteRenderer>().color.g,mylens.GetComponent<SpriteRenderer>().color.b, hintalpha);
      
		// Off screen, the lens fades in over one second and spins at 10 degrees per second. On
		// screen it fades out, and its renderer is switched off once alpha reaches 0.
		if(!inScreen(stars[MinValue (stars)].position))
		{
			mylens.GetComponent<Renderer>().enabled = true;
			if(hintalpha < 1)
				hintalpha +=Time.deltaTime;

			mylens.Rotate (0,Time.deltaTime * 10f,0);
         
		}else
		{
			if(hintalpha>=0)
				hintalpha -=Time.deltaTime;

			if(hintalpha<=0)
			mylens.GetComponent<Renderer>().enabled = false;

		}
	}
	/// <summary>
	/// A point counts as on screen only if it lies strictly inside the viewport's 0 to 1 range in
	/// both x and y.
	/// </summary>
	bool inScreen(Vector3 OnePosition)
	{
		   if(Camera.main.WorldToViewportPoint(OnePosition).x < 1)
				 if(Camera.main.WorldToViewportPoint(OnePosition).x > 0)
					 if(Camera.main.WorldToViewportPoint(OnePosition).y < 1)
		   				if(Camera.main.WorldToViewportPoint(OnePosition).y > 0)
								return true;

	  return false;    

   }
	/// <summary>
	/// Returns the index of the nearest non-null star. If none is within 10000 units, or all are
	/// null, it returns 0.
	/// </summary>
	int MinValue(Transform[] myArray)
	{
		float minDistance = 10000f;
		int nearestIndex = 0;
		for(int i = 0;i<myArray.Length;i++)
		{
		if(myArray[i] == null)
			continue;
			if(Vector3.Distance(myArray[i].position,myplayer.position) < minDistance)
			{
				minDistance = Vector3.Distance(myArray[i].position,myplayer.position);
				nearestIndex = i;
			}
		}
		return nearestIndex;
	}


};
