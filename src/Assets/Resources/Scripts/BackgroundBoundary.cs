// BasePlay
using UnityEngine;

public class BackgroundBoundary : MonoBehaviour {
	Transform[] playerTr = new Transform [2];				
	readonly int a=0;							// Player A, Player B 区分化
	readonly int b=1;							// Player A, Player B 区分化

	/// <summary>
	/// Largest x gap allowed between this object and the players' midpoint when Mountain is false;
	/// a bigger gap pulls the object along.
	/// </summary>
	public float followdistant   = 550;	
	public float fadeheight      = 2300;

	public float       Xdiff;
	Vector3 centerPosition;			
	public bool Mountain; // set this to true for Mountain, false for Ocean.

	Color myColor;
	float myAlpha;
	void Start () {
		playerTr[a] = Utility.GetATr();					// Player の取得
		playerTr[b] = Utility.GetBTr();					// Player の取得
	
		if(Mountain==true){
			myColor = GetComponent<SpriteRenderer>().color;
			myAlpha = 0;
		}
	}
	
	void Update () {
		centerPosition = (playerTr[a].position + playerTr[b].position)/2;
		// Xdiff is public, and BlackFadeFollow reads it each frame to darken the screen.
		Xdiff = Mathf.Abs(centerPosition.x - transform.position.x);
		if(Mountain==false){
			// Clamp example: midpoint x 1000 and object x 0 gives a gap of 1000 > 550, so the
			// object moves to 1000 - 550 = 450.
			if(Xdiff > followdistant){
				if(centerPosition.x < transform.position.x){
					transform.position = new Vector3(centerPosition.x + followdistant, transform.position.y,transform.position.z);
				}else{
					transform.position = new Vector3(centerPosition.x - followdistant, transform.position.y,transform.position.z);
				}
			}
		}

		if(Mountain==true){
			// The alpha is applied before it is recomputed below, so each new value shows one
			// frame later.
			myColor = new Color(myColor.r, myColor.g, myColor.b, myAlpha);
			GetComponent<SpriteRenderer>().color = myColor;
			if(Camera.main.transform.position.z > fadeheight){
				if(myAlpha < 1 && myAlpha >= 0){
					// Fades in as player A climbs: z 2345 gives (2345 - 2330) / 30 = 0.5, and a
					// result above 1 is clamped to 1 on a later frame.
					myAlpha = (playerTr[a].position.z-2330)/30;
				}else if(myAlpha > 1){
					myAlpha = 1;
				}else if(myAlpha < 0){
					myAlpha = 0;
				}
			}
		}
	}
}
