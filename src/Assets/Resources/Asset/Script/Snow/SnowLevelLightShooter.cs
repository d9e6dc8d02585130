/*
 * During stage V, instantiates lightPrefab at this object's position every time seconds. Each copy
 * is parented to this object, so it moves with it. The timer counts down only in stage V and
 * restarts from time after each spawn.
 */
using UnityEngine;

public class SnowLevelLightShooter : MonoBehaviour {

    public Transform lightPrefab;

    Transform myTr;
    public float time = 2;
    float timer;
    void Start () {
        myTr = transform;
        timer = time;
	}
	
	// Update is called once per frame
	void Update () {
        if (CharacterManager.gameStage == CharacterManager.STAGE.V)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                timer = time;
                Transform tmp = Instantiate(lightPrefab, myTr.position, Quaternion.identity) as Transform;
                tmp.parent = myTr;
            }
        }
	}
}
