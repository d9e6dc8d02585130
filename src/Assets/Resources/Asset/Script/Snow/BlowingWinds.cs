/*
 * Applies a sideways push to player B in FixedUpdate whenever either player is within
 * blowingwindRange of this object along z. The push speed ramps up by 10 per second toward
 * blowingwindspeedMax while a player is in range. It decays by 15 per second to zero when neither
 * player is in range.
 */
using UnityEngine;

public class BlowingWinds : MonoBehaviour {

    public float blowingwindspeedMax = 5;
    float blowingwindspeed;
    public float blowingwindRange = 20;

    readonly int playerA = 0;
    readonly int playerB = 1;
    Transform[] playerTr = new Transform[2];

    void Start() {

        this.playerTr[playerA] = Utility.GetATr();
        this.playerTr[playerB] = Utility.GetBTr();

        blowingwindspeed = 0;
    }

    void FixedUpdate() {
        // The push uses the speed from the previous step, before this step updates it. Inside
        // FixedUpdate, Time.deltaTime returns the fixed timestep.
        this.playerTr[playerB].position += new Vector3(blowingwindspeed * Time.deltaTime, 0, 0);
        if (Mathf.Abs(transform.position.z - playerTr[playerA].position.z) < blowingwindRange || Mathf.Abs(transform.position.z - playerTr[playerB].position.z) < blowingwindRange) {
            Debug.Log(blowingwindspeed);
            // The check comes before the increment, so the speed can exceed the maximum by one
            // step's worth.
            if (blowingwindspeed < blowingwindspeedMax) {
                blowingwindspeed += Time.deltaTime * 10;
            }          
        }
        else {
            if (blowingwindspeed > 0) {
                blowingwindspeed = Mathf.Max(blowingwindspeed - Time.deltaTime * 15, 0);
            }
        }
    }

}
