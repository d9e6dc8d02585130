/*
 * Spawns a trail of prefab copies, one per frame, each 0.5 further back in z than the last and
 * swaying in x along a sine wave with random phase, frequency and amplitude. Each copy is parented
 * under this object and is smaller than the one before.
 */
using UnityEngine;
using System.Collections;

public class DeadTrailGenerator : MonoBehaviour {

	public Transform trialPrefab;

	Transform myTr;
	float zPos;
	float xPos;

	Vector3 originSize;
	Vector3 sizeMod;

	// Use this for initialization
	void Start () {
		myTr = transform;
		originSize = trialPrefab.localScale;
		zPos = myTr.position.z;
		xPos = myTr.position.x;

		StartCoroutine(TrailGenerator());
	}


	IEnumerator TrailGenerator(){
		float maxAmount = Random.Range(150, 100);
		float phi = Random.Range(0.0f, 8.0f);
		float w = Random.Range(0.05f, 0.1f);
		float a = Random.Range(0.2f, 0.1f);

		for (int i = 0; i < maxAmount; ++i){
			zPos -= 0.5f;
			xPos += a*Mathf.Sin(zPos*w + phi);
			Transform Trail = Instantiate(trialPrefab, new Vector3(xPos, myTr.position.y, zPos), trialPrefab.rotation) as Transform;

			// Scale shrinks linearly with the index: with maxAmount 100, copy 50 gets half the
			// prefab's original scale.
			sizeMod = originSize *(1.0f- (float)i/maxAmount);
			Trail.parent = myTr;
			Trail.localScale = sizeMod;
			yield return null;
		}
	}

	// Update is called once per frame
	void Update () {
			
	}

	
	
}
