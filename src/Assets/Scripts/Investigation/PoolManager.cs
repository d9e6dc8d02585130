/*
 * Keeps pools of inactive prefab copies, keyed by the prefab's instance ID, so that objects are
 * recycled instead of being created and destroyed during play. CreatePool fills a pool's queue
 * over several frames. ReuseObject takes an object from that queue, or takes back the oldest
 * active one when the queue is empty, then places and activates it. PoolObject.DisableSelf hands
 * an object back through EnqueueDisableObject. A pool must be created before any reuse, and pooled
 * prefabs need a PoolObject component because the pool key is stored there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour {
	
	/// <summary>
	/// Per-pool state: activeList holds handed-out objects in the order they were reused, oldest
	/// first; disbaleQueue holds inactive objects ready to hand out.
	/// </summary>
	public class PoolObjectContainer {
		public List<GameObject> activeList;
		public Queue<GameObject> disbaleQueue;	
		
		public PoolObjectContainer(){
			activeList = new List<GameObject>();
			disbaleQueue = new Queue<GameObject>();

		}
	}

	
	
	static PoolManager _instance;
	Dictionary<int, PoolObjectContainer> poolDictionary = new Dictionary<int, PoolObjectContainer>();
	readonly int MAX_INSTANCES_PER_FRAME = 10;
	
	/// <summary>
	/// Finds the scene's PoolManager lazily on first access and caches it; it stays null if none
	/// exists.
	/// </summary>
	public static PoolManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PoolManager>();
			}
			return _instance;
		}		
	}	
	
	public void CreatePool (GameObject prefab, int poolSize, Transform parentTr = null) {
		StartCoroutine(CreatePoolDelay(prefab, poolSize, parentTr) );

	}	
	
	public void CreatePool (Transform prefabTr, int poolSize, Transform parentTr = null) {
		CreatePool(prefabTr.gameObject, poolSize, parentTr);
	}

	/// <summary>
	/// Creation is spread over frames by yielding after every 10 instances, so a size of 30 takes
	/// three frames. The key is registered before any instance exists, so a second call for the
	/// same prefab is ignored even while the first is still filling.
	/// </summary>
	IEnumerator CreatePoolDelay (GameObject prefab, int poolSize, Transform parentTr) {
		int poolKey = prefab.GetInstanceID();		
		if (!poolDictionary.ContainsKey(poolKey)) {
			GameObject poolHolder;
			// Without a parent, a new holder named after the prefab is created under this manager.
			if (parentTr == null) {
				poolHolder = new GameObject(prefab.name + " Pool");
				poolHolder.transform.parent = transform;
			} else {
				poolHolder = parentTr.gameObject;
			}		
			
			int count = 0;
			poolDictionary.Add(poolKey, new PoolObjectContainer());			
			for (int i = 0; i < poolSize; i++) {
							
				GameObject newObject = Instantiate(prefab);
				newObject.transform.parent = poolHolder.transform;
				// Each instance records its pool key so that it can later return itself to the
				// right pool.
				newObject.GetComponent<PoolObject>().poolKey = poolKey;
				newObject.SetActive(false);
				poolDictionary[poolKey].disbaleQueue.Enqueue(newObject);	
				count ++;
				if (count >= MAX_INSTANCES_PER_FRAME){
					count = 0;
					yield return null;	
				}
			}
		}		
	}		

	
	/// <summary>
	/// Called from PoolObject.DisableSelf; the key must already be in the dictionary, or the
	/// indexer throws.
	/// </summary>
	public void EnqueueDisableObject(int key, GameObject obj){
		poolDictionary[key].disbaleQueue.Enqueue(obj);
		poolDictionary[key].activeList.Remove(obj);
	}
	
	public bool HasDisablePoolObject (Transform prefabTr) {
		return HasDisablePoolObject(prefabTr.gameObject);
	}
	
	/// <summary>
	/// Requires an existing pool for this prefab, or the dictionary indexer throws.
	/// </summary>
	public bool HasDisablePoolObject (GameObject prefab) {
		return poolDictionary[prefab.GetInstanceID()].disbaleQueue.Count > 0;
	}		
	
	public Transform ReuseObject (Transform prefabTr, Vector3 position, Quaternion rotation) {
		return ReuseObject(prefabTr.gameObject, position, rotation).transform;
	}
	
	public GameObject ReuseObject (GameObject prefab, Vector3 position, Quaternion rotation) {
		int poolKey = prefab.GetInstanceID();			
		if(poolDictionary.ContainsKey(poolKey)) {		
			GameObject obj;
			// With no inactive object left, the oldest active one is taken back and moved to the
			// end of the list, so a pool that is in full use recycles in turn.
			if (poolDictionary[poolKey].disbaleQueue.Count > 0) {
				obj = poolDictionary[poolKey].disbaleQueue.Dequeue();
			} else {
				obj = poolDictionary[poolKey].activeList[0];
				poolDictionary[poolKey].activeList.RemoveAt(0);
			}
			poolDictionary[poolKey].activeList.Add(obj);
			obj.SetActive(true);
			obj.transform.position = position;
			obj.transform.rotation = rotation;		
			// Position and rotation are set before OnObjectReuse, so an override sees the new
			// placement.
			PoolObject po = obj.GetComponent<PoolObject>();
			if (po != null) {
				po.OnObjectReuse();
			}
			return obj;
		}
		Debug.LogWarning("Create Pool before using PoolObject");
		return null;	
	} 




}
