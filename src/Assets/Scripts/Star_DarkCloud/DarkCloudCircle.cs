/*
 * Handles a dark cloud trigger that works with a LightCircle component on myCircle. While
 * colliders stay inside, the cloud marks the circle as in the cloud and shows it. It counts down
 * darkTimer and shrinks the circle while a tagged layer-9 Player stays, and sets
 * CharControl_upanddown2.hittingInitial when the timer runs out or the circle's Xdiff exceeds its
 * CircleRange. When that player leaves, OnTriggerExit restores the timer, the flag and the scale,
 * and Update then hides the circle.
 */
using UnityEngine;

public class DarkCloudCircle : MonoBehaviour {

    //设置

    //受影响脚本设置
    private bool isClear = false;
    private Transform myTr;
    public Transform myCircle;
    public float darkcloudTime; 
    private float darkTimer;
    Vector3 originalSize;
    public bool clearable = true;	//may not use anymore
    // Use this for initialization
    void Start () {
        myTr = transform;
        darkTimer = darkcloudTime;
        myCircle.GetComponent<Renderer>().enabled = false;
        // Saved so OnTriggerExit can undo the shrinking.
        originalSize = myCircle.transform.localScale;
    }
	
	// Update is called once per frame
	void Update () {
        if (!myCircle.GetComponent<LightCircle>().intoDarkCloud)
            myCircle.GetComponent<Renderer>().enabled = false;
    }
    void OnTriggerStay(Collider col)
    {
        // Runs for any collider in the trigger, not only the player, so any stay marks the circle
        // as inside the cloud.
        myCircle.GetComponent<LightCircle>().intoDarkCloud = true;
        if (darkTimer > 0 && myCircle.GetComponent<LightCircle>().outofrange == false)
        {
            myCircle.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            myCircle.GetComponent<Renderer>().enabled = false;
        }
        if(myCircle.GetComponent<LightCircle>().Xdiff > myCircle.GetComponent<LightCircle>().CircleRange)
            CharControl_upanddown2.hittingInitial = true;
        if(!isClear){
            if(col.tag == "FallenStar")
            {
                StarHitCloud starHitCloudScript = col.GetComponent<StarHitCloud>();
                if(!starHitCloudScript.usedUp)
                {
                    // usedUp makes each fallen star flash the camera only once, however long it
                    // stays inside.
                    starHitCloudScript.usedUp = true;
                    CameraFlash.instance.Flash();
                }
            }
            else if(col.tag == "Player" && col.gameObject.layer == 9)
            {
                if (CharControl_upanddown2.myEndState != CharControl_upanddown2.EndState.RISING)
                {
                    darkTimer -= Time.deltaTime;
                    // Shrinks each axis by one third of a unit per second of stay; the size is
                    // restored only on exit.
                    myCircle.transform.localScale -= new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime) / 3;
                    if (darkTimer <= 0)
                    {
                        // Stays true every frame after the timer reaches zero, until the player
                        // leaves.
                        CharControl_upanddown2.hittingInitial = true;
                    }
                }
            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        // Other colliders leaving do not reset the cloud.
        if (col.tag != "Player" || col.gameObject.layer != 9) return;
        darkTimer = darkcloudTime;
        myCircle.GetComponent<LightCircle>().intoDarkCloud = false;
        myCircle.transform.localScale = originalSize;
    }
}
