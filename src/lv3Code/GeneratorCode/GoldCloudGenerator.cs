/*
 * Scatters COUNT cloud clones over the rectangle this object's scale describes, then keeps one
 * random sprite child of each clone.
 */
using UnityEngine;

public class GoldCloudGenerator : MonoBehaviour {

	public Transform cloudPrefab;
	private Transform myTr;
	
	float HEIGHT, WIDTH;
	public float COUNT = 50;
	Vector3 right, up;
	GameObject container;
	// Use this for initialization
	void Start () {
		//GET
		myTr = transform;
		WIDTH = myTr.localScale.x*myTr.parent.localScale.x;
		HEIGHT = myTr.localScale.y*myTr.parent.localScale.y;
		// Axes are read before the rotation reset below; afterwards right and up would be the
		// world axes.
		right = myTr.right;
		up = myTr.up;
		
		//Reset
		myTr.rotation = Quaternion.identity;
		myTr.localScale = Vector3.one;
		
		for(int i = 0; i < COUNT; i++){
			
			//FINDPOD
			Vector3 pos = new Vector3(myTr.position.x + Random.Range(-WIDTH/2, WIDTH* 0.5f)
				, myTr.position.y + Random.Range(-HEIGHT/2, HEIGHT*0.5f)
				,myTr.position.z);
			
			// Random offsets along the saved axes, up to half WIDTH and HEIGHT either way from the
			// centre.
			pos = myTr.position + right * Random.Range(-WIDTH/2, WIDTH*0.5f)
				+ up * Random.Range(-HEIGHT/2, HEIGHT * 0.5f);
			
			//INSTATIATE
			Transform newCloud = Instantiate(cloudPrefab, pos, Quaternion.identity) as Transform;
			newCloud.parent = myTr;
			
			//EDIT
			SpriteRenderer[] newCloudRdr = newCloud.GetComponentsInChildren<SpriteRenderer>();
			// Random.Range with ints excludes the upper bound, so ran is always a valid index.
			int ran = Random.Range(0, newCloudRdr.Length);
			for(int j = 0; j < newCloudRdr.Length; j++){
				if (j != ran) {
					Destroy(newCloudRdr[j].gameObject);
				}
			}
			
		}
	}
}
