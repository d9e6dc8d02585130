/*
 * Moves this object forward in z with a sideways sine sway and loops it back to its starting z
 * past 10000; once both players are close, it drags them forward.
 */
using UnityEngine;

public class SnowLevelRisingStar : MonoBehaviour {
	
	public float risingSpeed = 5f;
	
	private float originalZ;
	private readonly int a = 0;
	private readonly int b = 1;
	private Transform[] playerTr = new Transform[2];
	void Start () 
	{
		playerTr[a] = Utility.GetATr();
		playerTr[b] = Utility.GetBTr();
		originalZ = transform.position.z;
	}
	
	void Update () 
	{
		transform.position = new Vector3(transform.position.x+Mathf.Sin(Time.time)/4f,transform.position.y,transform.position.z);
		if(transform.position.z<10000f)transform.position += new Vector3(0,0,risingSpeed*Time.deltaTime);
		else
			transform.position = new Vector3(transform.position.x,transform.position.y,originalZ);
		//Close to player.
		if(Vector3.Distance(transform.position,playerTr[a].position)<25f
			&& Vector3.Distance(transform.position,playerTr[b].position)<25f)
		{
			// When both players are within 25 units, the speed is set to 35 for good and each
			// player is pushed at half that, 17.5 units per second.
			risingSpeed = 35f;
			playerTr[a].position += new Vector3(0,0,risingSpeed*Time.deltaTime/2f);
			playerTr[b].position += new Vector3(0,0,risingSpeed*Time.deltaTime/2f);
			
		}
	}
}
