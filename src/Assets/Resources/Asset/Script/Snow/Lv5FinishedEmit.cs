/*
 * Keeps the particle system silent until player B passes the CheckPoint_3 marker on z. It then
 * waits delay seconds, turns emission on and disables itself, so emission is switched on once and
 * left on.
 */
using UnityEngine;

public class Lv5FinishedEmit : MonoBehaviour {
    public float mycheckpoint3;
    ParticleSystem myPar;
    readonly int playerA = 0;
    readonly int playerB = 1;
    Transform[] playerTr = new Transform[2];
    public float delay = 0;
    // Use this for initialization
    void Start () {
        myPar = GetComponent<ParticleSystem>();
        myPar.enableEmission = false; 
        playerTr[playerA] = Utility.GetATr();
        playerTr[playerB] = Utility.GetBTr();
        mycheckpoint3 = GameObject.Find("CheckPoint_3").transform.position.z;
    }
	
	// Update is called once per frame
	void Update () {
	    if (playerTr[playerB].position.z > mycheckpoint3){
            // The delay counts down only while player B is past the checkpoint.
            if (delay > 0)
            {
                delay -= Time.deltaTime;
            }
            else {
                myPar.enableEmission = true;
                enabled = false;
            }
        }
	}
}
