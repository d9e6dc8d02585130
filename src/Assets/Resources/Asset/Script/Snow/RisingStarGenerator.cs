/*
 * Spawns pooled rising stars behind player B once the blizzard is finished. Start creates a pool
 * of 50 prefab instances and sets an initial timer of 8 to 15 seconds. The timer counts down only
 * in stage V. When it expires, it is reset to a random value between RespawnTimMin and
 * RespawnTimMax, and one star is reused if the pool has a disabled object.
 */
using UnityEngine;

public class RisingStarGenerator : MonoBehaviour {

    public Transform RisingStarPrefab;

    public float RespawnTimMax = 25;
    public float RespawnTimMin = 15;
    float RespawnTimer;

	readonly int playerA = 0;
	readonly int playerB = 1;
	Transform[] playerTr = new Transform[2];
	
    float StormStartMark;
    Transform myTr;

    // Use this for initialization
    void Start () {
        PoolManager.instance.CreatePool(RisingStarPrefab, 50);
        this.playerTr[playerA] = Utility.GetATr();
        this.playerTr[playerB] = Utility.GetBTr();
        RespawnTimer = Random.Range(8f, 15f);
        StormStartMark = GameObject.Find("StormStartMark").transform.position.z;
        myTr = transform;
    }
	
	// Update is called once per frame
	void Update () {
        if (SnowLevelManager.SnowBlizzardFinished)
        {
            if (CharacterManager.gameStage == CharacterManager.STAGE.V)
            {
                RespawnTimer -= Time.deltaTime;
            }

            if (RespawnTimer < 0)
            {
                RespawnTimer = Random.Range(RespawnTimMin, RespawnTimMax);
                // When every pooled star is active, no star spawns this cycle, but the timer has
                // already been reset.
                if (PoolManager.instance.HasDisablePoolObject(RisingStarPrefab))
                {
                    // Placed 300 units below player B on z, at y 0, and within 40 units of this
                    // object on x; SetupRisingStar then initialises the reused star.
                    Transform starObj = PoolManager.instance.ReuseObject(RisingStarPrefab, new Vector3(myTr.position.x + Random.Range(-40f, 40f), 0, playerTr[playerB].position.z - 300f), Quaternion.identity);
                    starObj.GetComponent<SnowStarAI>().SetupRisingStar();
                }

            }
        }

	}
}
