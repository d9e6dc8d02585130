/*
 * Drops volleys of pooled meteors ahead of the camera while the camera is inside this zone's z
 * extent. When the countdown runs out, a volley draws a count for each prefab from the matching
 * min and max arrays. Its meteors are placed 150 units ahead of the camera at this object's
 * height, and each gets the volley's direction offset, the speed and autoRespawn off. The
 * countdown then restarts with a random interval, halved in two-player mode.
 */
using UnityEngine;

public class MeteorGenerator : MonoBehaviour {

    Transform myTr, cameraTr;

    public Transform[] meteorPrefab;
    public int[] meteorCountMin, meteorCountMax;

    public float directionOffSetMax = 0.7f;
    
    public float speed = 10;

    public float originOffSetMax = 0;
    public float durationMin = 1;
    public float durationMax = 10;

    float timer;

    float triggerHeight = 150f;
    float fallOffSet;

    // Use this for initialization
    void Start()
    {
        // Mismatched lengths only log a warning. CreateMeteor still indexes all three arrays with
        // the same i, so both count arrays must be at least as long as meteorPrefab.
        if (meteorCountMin.Length != meteorPrefab.Length ||
            meteorCountMax.Length != meteorPrefab.Length)
        {
            Debug.LogWarning("Meteor Generator's public arrays must be equally long!");
        }
        
        myTr = transform;
        cameraTr = Camera.main.transform;
        timer = Random.Range(durationMin, durationMax);
    }

    // Update is called once per frame
    void Update()
    {
        if (cameraTr.position.z > myTr.position.z - myTr.lossyScale.z / 2f)
        {
            if (cameraTr.position.z < myTr.position.z + myTr.lossyScale.z / 2f)
            {
                CreateMeteor();
            }
        }

        // The timer runs down even outside the zone, so a volley can fire as soon as the camera
        // enters.
        timer -= Time.deltaTime;
    }

    void CreateMeteor()
    {
        if (timer <= 0)
        {
            // Direction and x offset are drawn once per volley, so all its meteors fall alike from
            // around one point, each with its own jitter up to originOffSetMax.
            float randomDirectionOffSet = Random.Range(-directionOffSetMax, directionOffSetMax);
            float randomXOffSet = Random.Range(-40f, 40f);

            if (CharacterManager.twoPlayerMod)
            {
                timer = 0.5f * Random.Range(durationMin, durationMax);
            }
            else
            {
                timer = Random.Range(durationMin, durationMax);
            }


            for (int i = 0; i < meteorPrefab.Length; i++)
            {
                // Integer Random.Range excludes its max: min 2 and max 5 give 2, 3 or 4 meteors,
                // and equal bounds give exactly that count.
                int meteorCount = Random.Range(meteorCountMin[i], meteorCountMax[i]);
                for (int j = 0; j < meteorCount; j++)
                {
                    // When the pool has no disabled object, that meteor is skipped rather than
                    // queued. The message is logged only in the macOS editor.
                    if (PoolManager.instance.HasDisablePoolObject(meteorPrefab[i]))
                    {
                        Transform t = PoolManager.instance.ReuseObject(meteorPrefab[i],

                             new Vector3(cameraTr.position.x +
                                             randomXOffSet + Random.Range(-originOffSetMax, originOffSetMax),
                                             myTr.position.y,
                                             cameraTr.position.z + triggerHeight),
                             Quaternion.identity);

                        MeteorMovement m = t.GetComponent<MeteorMovement>();
                        m.fallingDirectionOffSet = randomDirectionOffSet;
                        m.fallingSpeedSet = speed;
                        m.autoRespawn = false;
                    }
                    else
                    {
                        if (Application.platform == RuntimePlatform.OSXEditor)
                        {
                            Debug.Log("Not enough disable " + meteorPrefab[i]);
                        }
                    }
                }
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
            Gizmos.color = new Color(0, 1, 1, 0.3f);
            Gizmos.DrawWireCube(myTr.position, new Vector3(myTr.localScale.x, 0, myTr.localScale.z));
        }
    }


}
