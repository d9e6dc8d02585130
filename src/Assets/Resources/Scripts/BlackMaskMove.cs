using UnityEngine;

public class BlackMaskMove : MonoBehaviour {
	public float blackMoveSpeed  =  2.0f;
	public Transform[] playerTr = new Transform [2];				
	readonly int a=0;							// Player A, Player B 区分化
	readonly int b=1;							// Player A, Player B 区分化
	public bool GateUnlocked;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.z - playerTr[a].position.z < 50){
			GateUnlocked = true;
		}
		if(GateUnlocked == true){
			if(transform.position.x>0){
				if(transform.position.x < 888){
					transform.position += new Vector3(blackMoveSpeed * Time.deltaTime,0,0);
				}
			}
			if(transform.position.x<0){
				if(transform.position.x > -830){
					transform.position -= new Vector3(blackMoveSpeed * Time.deltaTime,0,0);
				}
			}
		}
	}
}
