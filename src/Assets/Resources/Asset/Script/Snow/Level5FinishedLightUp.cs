/*
 * Fades in this sprite once the blizzard is finished or player B passes the CheckPoint_3 marker,
 * after an optional delay. Alpha climbs at alphaSp per second and is held between 0 and 0.3 by
 * Utility.LimitValue before it is written to the renderer.
 */
using UnityEngine;

public class Level5FinishedLightUp : MonoBehaviour {
    public float mycheckpoint3;
    SpriteRenderer myRdr;
    readonly int playerA = 0;
    readonly int playerB = 1;
    Transform[] playerTr = new Transform[2];
    Color myColor;
    public float alphaSp = 1;
    float alpha = 0;
    public float delay = 0;

	// Use this for initialization
	void Start () {
        playerTr[playerA] = Utility.GetATr();
        playerTr[playerB] = Utility.GetBTr();
        myRdr = GetComponent<SpriteRenderer>();
        myColor = myRdr.color;
        // Overwrites any inspector value of mycheckpoint3 with the marker's z.
        mycheckpoint3 = GameObject.Find("CheckPoint_3").transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
        if (SnowLevelManager.SnowBlizzardFinished || playerTr[playerB].position.z > mycheckpoint3)
        {
            // The delay counts down only while the trigger holds. Alpha starts rising on the first
            // frame after the delay reaches zero or below.
            if (delay > 0)
            {
                delay -= Time.deltaTime;
            }
            else {
                alpha += alphaSp * Time.deltaTime;
            }
        }
        Utility.LimitValue(ref alpha, 0, 0.3f);

        Utility.SetAlpha(ref myRdr, alpha);

        if (alpha >= 1)
        {
            enabled = false;
        }
	}
}
