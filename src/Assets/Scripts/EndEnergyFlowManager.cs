/*
 * When the game stage first becomes VI, spawns 100 end-flow prefab copies at character A's
 * position, one per frame, as children of this object; done keeps the coroutine from starting
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndEnergyFlowManager : MonoBehaviour
{
    public Transform endFlowPrefab;
    Transform aTr, myTr;
    bool done;

    int FLOW_COUNT_MAX = 100;

    void Start()
    {
        aTr = Utility.GetATr();
        myTr = transform;
    }

    IEnumerator Generate()
    {
        int i = 0;

        while (i < FLOW_COUNT_MAX)
        {
            Transform clone = Instantiate(endFlowPrefab, aTr.position, Quaternion.identity) as Transform;
            clone.parent = myTr;
            yield return null;
            i++;
        }
    }

    void Update()
    {
        if (!done && CharacterManager.gameStage == CharacterManager.STAGE.VI)
        {
            StartCoroutine(Generate());
            done = true;
        }
    }
}
