// BasePlay
using UnityEngine;

public class BubbleCollect : MonoBehaviour { 
	Transform[] playerTr = new Transform [2];				
	readonly int a=0;							// Player A, Player B 区分化
	readonly int b=1;							// Player A, Player B 区分化
	float spinSpeed;
	float PassbyTimer;
	float spinRange;
	public bool foreground;
	void Start () {
		playerTr[a] = Utility.GetATr();					// Player の取得
		playerTr[b] = Utility.GetBTr();					// Player の取得
		spinSpeed = 10;
		PassbyTimer = 0.5f;
		// The trigger zone grows with world scale: a scale of 2 gives a half-width of 12.
		spinRange = 6 * transform.lossyScale.x;
	}
	
	void Update () {
		if(foreground==false){
			transform.Rotate(0,0, Time.deltaTime * spinSpeed);
		}else{
			// Foreground bubbles always turn at a fixed 10 and ignore any kick to spinSpeed.
			transform.Rotate(0,0, Time.deltaTime * 10);
		}
		// A square zone on x and z around the bubble that either player can enter.
		if(Mathf.Abs(transform.position.z-playerTr[a].position.z) < spinRange && Mathf.Abs(transform.position.x-playerTr[a].position.x) < spinRange 
				|| Mathf.Abs(transform.position.z-playerTr[b].position.z) < spinRange && Mathf.Abs(transform.position.x-playerTr[b].position.x) <spinRange){
			// Positive x speed is checked first, so it sets the direction when the players move
			// opposite ways.
			if(CharacterManager.xSpeed[a] > 0 || CharacterManager.xSpeed[b] > 0){
				// A new kick happens only once the spin has decayed inside ±40, so staying in the
				// zone does not reset it every frame.
				if(spinSpeed < 40 && spinSpeed > -40){
					spinSpeed = -80;
				}
			}else if(CharacterManager.xSpeed[a] < 0 || CharacterManager.xSpeed[b] < 0){
				if(spinSpeed < 40 && spinSpeed > -40){
					spinSpeed = 80;
				}
			}
		}else {
			// The spin decays toward ±10 at 5 per second, so a kick of 80 takes 14 seconds to
			// settle.
			if(spinSpeed > 10){
				spinSpeed -= Time.deltaTime * 5;
			}else if(spinSpeed<-10){
				spinSpeed += Time.deltaTime * 5;
			}

		}
	}
}
