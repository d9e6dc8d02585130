/*
 * While the camera is inside this zone's z extent, reuses stars from a 50-object pool at random
 * intervals. Each star is placed ahead of the camera and has SetupFallingStar called on it.
 */
using UnityEngine;

public class FallingStarGenerator : MonoBehaviour
{
    Transform myTr;
    Transform cameraTr;

    public Transform fallingStarPrefab;

    public float durationMin = 1;
    public float durationMax = 10;

    float timer;

    GameObject emptyGO;
    public bool isInBackground;
	// Use this for initialization
	void Start ()
    {
        PoolManager.instance.CreatePool(fallingStarPrefab, 50, null);
        
        myTr = transform;
        cameraTr = Camera.main.transform;
        timer = Random.Range(durationMin, durationMax);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // This test uses lossyScale, so parent scaling counts here, while the gizmo draws
        // localScale.
        if (cameraTr.position.z > myTr.position.z - myTr.lossyScale.z / 2f)
        {
            if (cameraTr.position.z < myTr.position.z + myTr.lossyScale.z / 2f)
            {
                Create();
            }
        }

        // The timer runs down even outside the zone, so a star can be due the moment the camera
        // enters.
        timer -= Time.deltaTime;
	}

    void Create()
    {
        if (timer <= 0)
        {
            // The timer resets before the pool check. When no disabled star is left, this turn is
            // skipped and a full new interval follows.
            timer = Random.Range(durationMin, durationMax);

            if (PoolManager.instance.HasDisablePoolObject(fallingStarPrefab))
            {
                Vector3 pos;
                // Background stars spawn 500 ahead of the camera at a y from Random.Range(-80,
                // -150); foreground ones spawn 300 ahead within 15 of y 0. Integer Random.Range
                // excludes its max, so x spans -100 to 99 around the camera.
                if (isInBackground)
                {
                    pos = new Vector3
                        (cameraTr.position.x + Random.Range(-100, 100),
                        Random.Range(-80, -150),
                        cameraTr.position.z + 500);
                }
                else
                {
                    pos = new Vector3
                        (cameraTr.position.x + Random.Range(-100, 100),
                        Random.Range(-15, 15),
                        cameraTr.position.z + 300);
                }

                Transform t = PoolManager.instance.ReuseObject(fallingStarPrefab, pos, Quaternion.identity);

                t.GetComponent<SnowStarAI>().SetupFallingStar();
            }
        }
    }

    void OnDrawGizmos()
    {
        if (myTr == null)
        {
            myTr = transform;
        }
        else
        {
            Gizmos.color = new Color(1, 1, 1, 0.3f);
            Gizmos.DrawWireCube(myTr.position, new Vector3(myTr.localScale.x, 0, myTr.localScale.z));
        }
    }
}
