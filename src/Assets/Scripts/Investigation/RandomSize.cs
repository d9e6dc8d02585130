/*
 * In Awake, scales the object by a random factor between 1 - randomRange and 1 + randomRange,
 * which is 0.9 to 1.1 by default, using one factor for all axes or one per axis.
 */
using UnityEngine;

public class RandomSize : MonoBehaviour {
	public float randomRange = 0.1f;
	public bool keepRatio = true;
	
	void Awake () {
		if (keepRatio) {
			transform.localScale *= Random.Range(1f - randomRange, 1f + randomRange);
		} else {
			transform.localScale = new Vector3(
				transform.localScale.x * Random.Range(1f - randomRange, 1f + randomRange),
				transform.localScale.y * Random.Range(1f - randomRange, 1f + randomRange),
				transform.localScale.z * Random.Range(1f - randomRange, 1f + randomRange)
				);
		}
		// Removes only this component, so the scaling happens once.
		Destroy(this);
	}
}
