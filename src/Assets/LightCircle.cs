/*
 * Keeps a sphere centred between the two players, fading it by their x distance. Inside a dark
 * cloud, the sphere only collides while they stand closer than CircleRange, and on contact it
 * destroys objects tagged FallenStar.
 */
using UnityEngine;

public class LightCircle : MonoBehaviour {
	
	public Transform[] playerTr = new Transform[2];
	readonly int player1 = 0, player2 = 1;//player角色定義為0和1


	public float Xdiff;
	public float CircleRange;
	public bool intoDarkCloud;
	public bool outofrange;

	private float circleAlpha;


	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().enabled = false;
		transform.GetComponent<SphereCollider> ().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		Xdiff = Mathf.Abs (playerTr [player1].position.x - playerTr [player2].position.x);

		// A gap of 2 gives 0.6; a gap of 5 or more gives 0 or less.
		circleAlpha = 1 - Xdiff / 5.0f;

		// The alpha and collider only change while intoDarkCloud is set; otherwise the collider
		// stays as it was last left.
		if (intoDarkCloud) {
			if(Xdiff < CircleRange){
				GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g,
				                                    GetComponent<Renderer>().material.color.b, circleAlpha);
				transform.GetComponent<SphereCollider> ().enabled = true;
				outofrange = false;
			}else{
				transform.GetComponent<SphereCollider> ().enabled = false;
				outofrange = true;
			}
		}
		
		// Runs every frame regardless of the cloud state, so the circle always follows the pair.
		transform.position = (playerTr[player1].position + playerTr[player2].position) / 2;
		transform.GetComponent<SphereCollider> ().radius = transform.localScale.x;  //為了讓碰撞圈大小與Circle本身一致
	}
	
	void OnCollisionEnter (Collision collider){//注意collision不能用在Trigger上
		Debug.Log ("hit");
		if (collider.gameObject.tag == "FallenStar") {
			Destroy(collider.gameObject);
		}
	}
}
