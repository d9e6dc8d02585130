/*
 * Marks a pooled instance and sends it back to its pool when disabled.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour {

	public int poolKey;
	public virtual void OnObjectReuse () {
				
	}
	
	public void DisableSelf () {
		PoolManager.instance.EnqueueDisableObject(poolKey, gameObject);
		gameObject.SetActive(false);
	}
}
