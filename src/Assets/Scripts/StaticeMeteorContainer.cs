/*
 * Scatters a fixed set of meteor positions inside a WIDTH by HEIGHT area at start, and places
 * pooled meteors there only while that area is on screen. When the area enters the screen,
 * InstantiateAll reuses one pooled prefab per stored position, shifted by how far the container
 * has moved since Start, and parents it; when it leaves, every PoolObject child is disabled.
 */
using UnityEngine;

public class StaticeMeteorContainer : MonoBehaviour {
	
	Transform myTr;
	Vector3 []meteorPos;
	Vector3 originPos;
	public float INTENSITY;
	public float HEIGHT;
	public float WIDTH;
	
	public float SIZE;
	bool isActive;
	readonly float SCREEN_OFFSET = 1.1f;	
	public bool isWorldWide;
	public Transform prefabTr;

	void  Start () {
		myTr = transform;
		//size
		SIZE = HEIGHT *  WIDTH;
		
		// The count is area times INTENSITY, rounded down; for example, 20 by 10 at 0.05 gives 10
		// meteors.
		int meteorCount = Mathf.FloorToInt( SIZE * INTENSITY);
		meteorPos = new Vector3[meteorCount];
		
		for (int x =0; x < meteorCount; x++){
			float offsetX;
			float offsetZ;
			if (isWorldWide){
				// World-wide mode spreads meteors across the full width, but squaring the random z
				// factor packs them toward the centre line.
				offsetZ = Mathf.Pow(Random.Range(0.0f,1.0f),2) * HEIGHT/2;
				if (Random.Range(0.0f,1.0f) < .5)
					offsetZ = -offsetZ;
				offsetX = Random.Range(-WIDTH/2,WIDTH/2);
			}
			else {
				// Otherwise positions fall inside an ellipse, with a separate random radius on
				// each axis.
				float angle = Random.Range(0,2 * Mathf.PI);
				
				offsetX = Random.Range(0,WIDTH* .5f) * Mathf.Sin(angle);  
				offsetZ = Random.Range(0,HEIGHT * .5f) * Mathf.Cos(angle); 
			}
			
			meteorPos[x] = new Vector3(myTr.position.x + offsetX,0,myTr.position.z + offsetZ);
		}
		
		originPos = myTr.position;
	}
	
	void  Update (){
		//inverse frustum culling
		if (isActive == false){
			if (Utility.RectWithinScreen(myTr.position,WIDTH,HEIGHT,SCREEN_OFFSET)){
				isActive = true;
				InstantiateAll();
			}
		}
		else {
			if (Utility.RectWithinScreen(myTr.position,WIDTH,HEIGHT,SCREEN_OFFSET) == false){
				isActive = false;
				PoolObject[] children = myTr.GetComponentsInChildren<PoolObject>();
				for (int x = 0; x < children.Length; x++){
					children[x].DisableSelf();
				}
			}
		}
	}
	
	void InstantiateAll () {
		for (int x =0; x < meteorPos.Length; x++){
			// Positions with no free pooled object are skipped, so fewer meteors may appear.
			if (PoolManager.instance.HasDisablePoolObject(prefabTr)){
				Transform ins =  PoolManager.instance.ReuseObject(prefabTr, meteorPos[x] + myTr.position - originPos,Quaternion.identity);
				ins.parent = myTr;
			}
			else {
				if (Application.platform == RuntimePlatform.OSXEditor){
					Debug.Log("Not Enough Pool Object" + prefabTr.name);
				}
			}
		}
	}
	
	void OnDrawGizmos (){
		// The first gizmo call only caches the transform; the box is drawn from the next call on.
		if (myTr == null){
			myTr =  transform;
		}else {
			Gizmos.color = new Color(1,0,1,1);
			Gizmos.DrawWireCube(myTr.position, new Vector3(WIDTH,0,HEIGHT));
		}
	}
}
