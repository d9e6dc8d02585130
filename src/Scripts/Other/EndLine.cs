/*
 * On every frame that char1 is more than 15 units past this object's z, sets Global.gameEnd and
 * Global.TwoPlayer to true.
 */
using UnityEngine;

public class EndLine : MonoBehaviour
{
    LevelGating myLevelScript;


    public Transform char1;
    public Transform char2;
    Transform guide;
    public Transform guidePrefab;

    void Start()
    {
        myLevelScript = GetComponent<LevelGating>();
    }

    void Update()
    {
        if (char1.position.z > transform.position.z + 15)
        {
            Global.gameEnd = true;
            Global.TwoPlayer = true;
        }

        if (Global.gameEnd)
        {
        }
    }
}
