using UnityEngine;

//the splash a star lays where it meets the lake: CharacterManager takes waveTriplePrefab from the pool this creates
public class WaveOnLake : MonoBehaviour {

	static WaveOnLake _instance;
	public static WaveOnLake instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<WaveOnLake>();
			}
			return _instance;
		}
	}

	public Transform waveTriplePrefab;
	readonly int POOL_SIZE = 6;

	void Start () {
		PoolManager.instance.CreatePool(waveTriplePrefab, POOL_SIZE);
	}
}
