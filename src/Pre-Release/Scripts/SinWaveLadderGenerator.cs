/*
 * Lays out points along a sine curve across this object's scaled footprint, then places pooled
 * prefab copies at the points that come on screen and returns them to the pool when they leave.
 * Start computes the points and creates the pool. Update only runs the checks while the camera's z
 * is within 50 units of the point range.
 */
using UnityEngine;

public class SinWaveLadderGenerator : MonoBehaviour {
	
	public Transform prefabTr;
	
	public enum MOD {
		SIN,
		LINE
	}
	
	public MOD myMod;
	public float T;
	public float zDelta;
	public float phi;
	

	
	/// <summary>
	/// One layout point, with whether a pooled object is currently placed there and which object it
	/// is.
	/// </summary>
	public struct PosHolder {
		public Vector3 position;
		public bool isActivated;
		public GameObject obj;
	}
	
	public PosHolder[] posHolders;

	
	float lowestZ;
	float hightestZ;

	/// <summary>
	/// The number of instances requested from PoolManager; subclasses can override it.
	/// </summary>
	public virtual int poolSize {
		get {
			return 30;
		}
	}
	
	public virtual void Start () {

		myTr = transform;
		camTr = Camera.main.transform;
		
		// One point per zDelta along the scaled z length, ends included; for example, a scale of
		// 100 with zDelta 10 gives 11 points.
		int zDeltaCount = Mathf.FloorToInt(myTr.localScale.z / zDelta) + 1;
		posHolders = new PosHolder[zDeltaCount];
		for(int i = 0; i < zDeltaCount; i ++)
		{
			// x = center + half width × sin(π(2z/T + phi/180)), so T is the period in z units and
			// phi a phase in degrees. With T = 40, zDelta = 10 and phi = 0, point 1 gives sin(π/2)
			// = 1, which is the right edge.
			float tempX = myTr.position.x + (myTr.localScale.x/2)*Mathf.Sin(Mathf.PI*((2/T)*i*zDelta + phi/180));

			// Points run from the bottom edge of the footprint (center z minus half the scale) at
			// height 0.
			posHolders[i].position = new Vector3(tempX,0,i*zDelta + myTr.position.z - myTr.localScale.z/2);
			// With only one point, the else branch never runs and hightestZ keeps its default of
			// 0.
			if (i == 0) {
				lowestZ = posHolders[i].position.z;
			} else if (i+1 == zDeltaCount) {
				hightestZ = posHolders[i].position.z;
			}
		}
		
		PoolManager.instance.CreatePool(prefabTr.gameObject, poolSize);
	}
	
	Transform myTr;
	Transform camTr;
	/// <summary>
	/// Extra z margin past the first and last points within which the camera still triggers checks.
	/// </summary>
	float cameraHeightOffSet = 50f;



	public virtual void Update () {
		if (camTr.position.z > lowestZ - cameraHeightOffSet) {
			if (camTr.position.z < hightestZ + cameraHeightOffSet) {
				for(int i = 0; i < posHolders.Length; i ++)
				{				
					// A point gets a pooled object when it enters the screen with a 20% margin and
					// gives it back when it leaves.
					if (!posHolders[i].isActivated) {
						if (Utility.WithinScreen(posHolders[i].position, 1.2f)) {
							posHolders[i].isActivated = true;
							posHolders[i].obj = PoolManager.instance.ReuseObject(prefabTr.gameObject, posHolders[i].position, Quaternion.identity);
						}
					}
					
					if (posHolders[i].isActivated) {
						if (!Utility.WithinScreen(posHolders[i].position, 1.2f)) {
							posHolders[i].isActivated = false;
							posHolders[i].obj.GetComponent<PoolObject>().DisableSelf();
						}
					}
				} //endfor
			} //endif
		} //endif
	}

	
	
	/// <summary>
	/// The first call only caches the transform, so nothing is drawn until the next gizmo pass; the
	/// box shows the footprint the points are spread over.
	/// </summary>
	public virtual void OnDrawGizmos () {
		if (myTr == null) {
			myTr = transform;
			return;
		}
		Gizmos.color = new Color(0,0,1,0.3f);
		Gizmos.DrawWireCube(myTr.position, new Vector3(
			myTr.localScale.x,
			0,
			myTr.localScale.z)
			);
	}

}
