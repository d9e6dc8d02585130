/*
 * Waits for this object's LightStar to reach FULL and switches the music stage once. After a
 * one-second delay it activates "CheckPoint_1" and unlocks the black mist gate.
 */
using UnityEngine;

public class ActivateCheckPoint1 : MonoBehaviour
{
    public Transform checkPointTr;
    public Transform blackMystTr;
    
    BlackGating mystScript;
    CheckPointNew checkPointScript;
    LightStar starScript;
    
    bool isActivated, musicStart;

    float delay = 1f;
    void Start()
    {
				// This replaces any inspector value, so the scene must contain an object named
				// "CheckPoint_1".
				checkPointTr = GameObject.Find("CheckPoint_1").transform;

				checkPointScript = checkPointTr.GetComponent<CheckPointNew>();
        starScript = GetComponent<LightStar>();
        mystScript = blackMystTr.GetComponent<BlackGating>();
    }
    void Update()
    {
        if (isActivated == false && starScript.myState == LightStar.STATE.FULL)
        {
            if (!musicStart)
            {
                musicStart = true;
				NewMusicManager.myMusicStage = NewMusicManager.MusicStage.Lv2ToLv3;
            }

            if (delay > 0)
            {
                // The delay counts down only while the star stays FULL.
                delay -= Time.deltaTime;
            }
            else
            {
                isActivated = true;
                checkPointScript.isActivated = true;
                mystScript.isUnlocked = true;
            }
        }
    }
}
