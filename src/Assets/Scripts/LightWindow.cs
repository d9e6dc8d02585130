/*
 * Lights this window once the player comes within 5 units of it in both x and z. The tint alpha
 * then rises from 0.03 by 0.04 per frame, reaching about 1 after 25 frames.
 */
using UnityEngine;

public class LightWindow : MonoBehaviour {
	private Transform myplayer;
	private Color windowcolor;
	private bool startlight;
	
	// Use this for initialization
	void Start () {
		myplayer = Utility.GetATr();
		windowcolor = new Color(0.5f,0.5f,0.5f,0.03f);
		GetComponent<Renderer>().material.SetColor("_TintColor",windowcolor);

	}
	
	// Update is called once per frame
	void Update () {
		if(!startlight)
		{
			if(Mathf.Abs(transform.position.x - myplayer.position.x) < 5)
				if(Mathf.Abs(transform.position.z - myplayer.position.z) < 5)
				{
					startlight = true;
				}
		}

		if(startlight)

		{
			GetComponent<Renderer>().material.SetColor("_TintColor",windowcolor);
			if(windowcolor.a <= 1)
				windowcolor.a += 0.04f;
			else
				windowcolor.a = 1f;
		}
	}
}
