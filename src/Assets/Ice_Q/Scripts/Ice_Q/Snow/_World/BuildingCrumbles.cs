/*
 * While the camera is within 100 units of this object along z during stage VI or END, spawns
 * pooled crumbles near it at random intervals.
 */
using UnityEngine;

public class BuildingCrumbles : MonoBehaviour
{
    Transform myTr, cameraTr;
    public Transform crumbleTr;
    float timer;
    float startFallRange = 100;
    float createTime = 5;

    float randomRangePercent = 0.8f;
    float createOffSet = 5f;

	void Start ()
    {
        myTr = transform;
        cameraTr = Camera.main.transform;
	}
	
	void Update ()
    {
        if (cameraTr.position.z > myTr.position.z - startFallRange)
        {
            if (cameraTr.position.z < myTr.position.z + startFallRange)
            {
                if(CharacterManager.gameStage == CharacterManager.STAGE.VI || CharacterManager.gameStage == CharacterManager.STAGE.END)
                {
                    CreateCrumble();
                }
            }
        }
	}

    void CreateCrumble()
    {
        // timer starts at 0 and the test is strict, so the first call only counts down and a later
        // call spawns.
        if (timer < 0)
        {
            // 5 × (0.2 to 1.8) gives a gap of 1 to 9 seconds.
            timer = createTime * Random.Range(1 - randomRangePercent, 1 + randomRangePercent);
            
            // Crumbles spawn within ±5 units in x and z. The prefab needs a MeteorMovement, since
            // autoRespawn is cleared on it at each reuse.
            Transform c = PoolManager.instance.ReuseObject(crumbleTr, 
                myTr.position + new Vector3(
                    Random.Range(-createOffSet, createOffSet), 
                    0, 
                    Random.Range(-createOffSet, createOffSet)), Quaternion.identity);
            MeteorMovement m = c.GetComponent<MeteorMovement>();
            m.autoRespawn = false;
        }
        else
        {
            timer -= Time.deltaTime;
        }
    }
}
