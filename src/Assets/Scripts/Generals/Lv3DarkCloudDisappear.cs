using UnityEngine;

public class Lv3DarkCloudDisappear : MonoBehaviour {

	private Material myMat;
	private Transform myTr, camTr;
	public float turnOffZOffSet;
	
	private float alpha;
	
	void Start () {
		myTr = transform;
		myMat = GetComponent<Renderer>().material;
		alpha = myMat.GetColor("_TintColor").a;
		camTr = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		//if camera is behind the cloud, dissappear
		if (camTr.position.z > myTr.position.z + turnOffZOffSet && Level3Finished.isFinished) {
			Utility.Approach(ref alpha, 0, .2f);
		}
		Utility.SetAlphaTintColor(ref myMat, alpha);
		if (alpha <= 0) {
			Destroy(gameObject);
		}
	}
}
