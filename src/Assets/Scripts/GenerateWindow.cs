/*
 * Spawns a Vnumber by Hnumber grid of window copies on this object's top face and parents them to
 * it. Each window is sized so that the windows and gaps exactly span the object's x and z scale.
 */
using UnityEngine;

public class GenerateWindow : MonoBehaviour {

	public float Vnumber;
	public float Hnumber;
	public float Vbetweenratio;
	public float Hbetweenratio;
	private float Vbetween;
	private float Hbetween;
	private float Wwidth;
	private float Wheight;
	public Transform window;
	private GameObject[] windowArray;
	int i;
	int j;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// H windows plus H+1 gaps of width/ratio fill the scale. For example, scale 10, H = 2 and
		// ratio 4 give 10/2.75 ≈ 3.64, with gaps of ≈ 0.91.
		Wwidth = transform.localScale.x/(Hnumber + 1/Hbetweenratio*(Hnumber+1));
		Wheight = transform.localScale.z/(Vnumber + 1/Vbetweenratio*(Vnumber+1));
		Vbetween = Wheight/Vbetweenratio;
		Hbetween = Wwidth/Hbetweenratio;

		window.localScale = new Vector3(Wwidth,1,Wheight);



		// i is a field that is never reset, so the grid is spawned only on the first frame.
		while(i<Vnumber)
		{
			j = 0;
		while(j<Hnumber)
			{
				Transform wPanel = Instantiate(window,new Vector3(transform.position.x - transform.localScale.x/2 + Wwidth/2 + j*Wwidth + (j+1)*Hbetween,
				                                     transform.position.y + transform.localScale.y/2 - 0.4f,
				                                     transform.position.z + transform.localScale.z/2 - Wheight/2 - (i+1)*Vbetween -i*Wheight),
				                          Quaternion.identity) as Transform;
				wPanel.parent = transform;

				j = j + 1;
			}
			i = i + 1;
		}


	}
}
