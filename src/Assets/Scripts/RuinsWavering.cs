/*
 * Pushes the object once either character comes within range on the x-z plane, giving it that
 * character's speed divided by a mass derived from its scale, then slides it with decaying speed.
 */
using UnityEngine;

public class RuinsWavering : MonoBehaviour {
	
	
	Transform myTr;
	
	Transform aTr;
	
	Transform bTr;
	
	float range = 10;
	
	float mass;
	
	float massModifier = 8;
	
	Vector2 speed;
	
	float friction = .1f;
	
	bool isMoving = false;
	void  Start (){
		myTr = transform;
		
		// Mass is the x-z scale length times 8, clamped to at least 1; scale 1 by 1 gives about
		// 11.3.
		mass = (new Vector2(myTr.localScale.x,myTr.localScale.z)).magnitude * massModifier;
		
		if (mass < 1){
			mass = 1;
		}
		
		aTr = Utility.GetATr();
		
		if (aTr == null){
			Debug.LogWarning("Camera Manger cannot find CharTr");
		}
		
		bTr = Utility.GetBTr();
		
		if (bTr == null){
			Debug.LogWarning("Camera Manger cannot find CharTr");
		}
	}
	
	void  Update (){
		if (isMoving == false){
			// Only the first character in range sets the push; after that the object never checks
			// again.
			if (Vector2.Distance(new Vector2(aTr.position.x,aTr.position.z),new Vector2(myTr.position.x,myTr.position.z)) < range){
				isMoving = true;
				
				speed = new Vector2(CharacterManager.xSpeed[0],CharacterManager.upSpeed[0]) / mass;
				
			}
			else if (Vector2.Distance(new Vector2(bTr.position.x,bTr.position.z),new Vector2(myTr.position.x,myTr.position.z)) < range){
				isMoving = true;
				
				speed = new Vector2(CharacterManager.xSpeed[1],CharacterManager.upSpeed[1]) / mass;
				
			}
		}
		else {
			
			
			myTr.position += new Vector3(speed.x,0,speed.y) * Time.deltaTime;;

			
			// Speed loses about 10% of itself per second of frame time.
			speed = speed * (1-friction * Time.deltaTime);
		}
		
		
	}
}
