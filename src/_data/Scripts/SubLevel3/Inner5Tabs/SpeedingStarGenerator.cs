/*
 * During stage IV, spawns up to 40 copies of prefabTr at a random x offset and 100 units below
 * this object, waiting a random 0–2 seconds between spawns.
 */
using UnityEngine;

public class SpeedingStarGenerator : MonoBehaviour
{
    public Transform prefabTr;
    Transform myTr;

    float timer;
    float countMax = 40;

    void Start()
    {
        myTr = transform;
    }

    void Update()
    {
        if (CharacterManager.gameStage == CharacterManager.STAGE.IV)
        {
            if (countMax > 0)
            {
                // timer starts at 0, so the first spawn happens on the first stage IV frame.
                if (timer > 0)
                    timer -= Time.deltaTime;
                else
                {
                    // Integer Random.Range, so the x offset is a whole number from −100 to 99.
                    Instantiate(prefabTr, myTr.position + new Vector3(Random.Range(-100, 100), -100, 0), Quaternion.identity);
                    timer = Random.Range(0, 2f);
                    countMax--;
                }
            }

        }

    }
}
