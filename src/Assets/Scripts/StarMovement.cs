/*
 * Base class for pooled moving objects. Each frame Update calls the overridable Controller; Moving
 * then eases the heading toward targetDirection and advances along it at a speed that grows by ac
 * per second up to speedMax.
 */
using UnityEngine;

public class StarMovement : PoolObject {

	protected Transform myTr;
	
	protected Transform aTr;
	
	protected Transform bTr;
	
	protected Transform cameraTr; 
	
	protected Vector3 targetDirection;
	
	protected Vector3 direction;
	
	protected float speed;
	
	float directionLerpRate = 1.2f;
	
	public float speedMax = 50;

	float ac = 50;

	protected Transform targetTr;
	
	protected Vector3 targetPos;
	
	public virtual void Start (){
		myTr = transform;
		aTr = Utility.GetATr();
		bTr = Utility.GetBTr();
		cameraTr = Camera.main.transform;
	}
	
	void  Update (){
		Controller();
	}
	
	public virtual void Controller (){
	}
	
	public virtual void Moving (){
		DirectionManager();
		SpeedManger();
		
		myTr.position += speed * direction.normalized * Time.deltaTime;
	}
	
	public virtual void DirectionManager (){
		// Lerping by 1.2 times deltaTime closes a fixed fraction of the gap each frame, so turns
		// ease in.
		direction = Vector3.Lerp(direction,targetDirection,directionLerpRate * Time.deltaTime);
	}
	
	public virtual void SpeedManger (){
		if (speed < speedMax){
			speed += ac * Time.deltaTime;
		}
		else {
			speed = speedMax;
		}
	}
}
