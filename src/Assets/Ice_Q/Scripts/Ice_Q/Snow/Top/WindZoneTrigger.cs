/*
 * Fires wind gusts through SnowLevelManager.Blow while aTr is inside this zone's z range, wind
 * speed is above 40 and no boost is active. The gap between gusts is random and grows over time,
 * and the number of gusts is capped.
 */
using UnityEngine;

public class WindZoneTrigger : MonoBehaviour
{
    Transform myTr;
	Transform aTr;

    float bottomZ, topZ;

    float timer;

    public float intervalMin = 5;
    public float intervalMax = 10;

    public float windDuration = 1;

    private float DDAMod = 1.5f;

    public int maxNumberOfBlow = 10;

	void Start ()
    {
        myTr = transform;

        // The zone spans the z scale centred on the position: z 100 with scale 40 gives 80 to 120,
        // with both ends excluded.
        bottomZ = myTr.position.z - myTr.localScale.z / 2f;
        topZ = myTr.position.z + myTr.localScale.z / 2f;

		aTr = Utility.GetATr();
    }

	void Update ()
    {
        if (aTr.position.z > bottomZ)
        {
            if (aTr.position.z < topZ)
            {
                if (SnowLevelManager.windSpeed > 40)
                {
                    // timer starts at 0 and counts down only while all conditions hold, so the
                    // first gust fires as soon as they are met.
                    if (timer > 0)
                    {
                        timer -= Time.deltaTime;
                    }
                    else
                    {
                        if(BoostLadderManager.boostTimer <= 0)
                        {
                            if (maxNumberOfBlow > 0)
                            {
                                SnowLevelManager.Blow(windDuration, 5, true);
                                maxNumberOfBlow--;
                            }

                            // The delay resets even when no gusts remain. Each reset widens the
                            // range by 1.5: 5–10, then 7.5–15, then 11.25–22.5.
                            timer = Random.Range(intervalMin, intervalMax);
                            intervalMin *= DDAMod;
                            intervalMax *= DDAMod;
                        }
                    }
                }
            }
        }
	}



    void OnDrawGizmos()
    {
        // The first gizmo call only caches the transform, so drawing starts from the next call.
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
