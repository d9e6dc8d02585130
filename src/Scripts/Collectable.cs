/*
 * A pickup that bobs along z until both players come within collectDistance. It then counts itself
 * once in Global.collectcount and flies forward with its particles and sound on. It needs at least
 * two objects tagged "Player" and children named "Spark" and "Sphere_spark".
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    const float SPEED = 12f;
    bool rising;
    float TempX;
    float TempZ;
    float A = 0.3f;
    float w = 3f;
    Vector3 direction;
    Vector3 prevDirect;
    Vector3 originPos;
    Transform myTr;
    float Risespeed;
    float increment;
    float risingClock;
    public float collectDistance;

    Transform mycircle;
    Transform mySpark;
    Transform mySphere;
    
    public Transform myplayer1;
    public Transform myplayer2;

    float flowspeed;
    public float flowspeedMax;
    public float risetimer;
    
    private CharControl_upanddown2 mycontroller;

    float riseSpeedMax = 6f;
    float upAc = 0.1f;

    GameObject[] myPlayer = new GameObject[2];

    public float lerpspeed;

    bool beginrise;
    void Start()
    {
        myPlayer = GameObject.FindGameObjectsWithTag("Player");

        GetComponent<ParticleSystem>().enableEmission = false;
        TempX = transform.position.x;
        TempZ = transform.position.z;
        direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(0f, 1f));
        originPos = transform.position;
        GetComponent<AudioSource>().enabled = false;
        myTr = transform;
        // The bob frequency ends up between 3 and 3.6.
        w = w * UnityEngine.Random.Range(1f, 1.2f);
        mySpark = myTr.Find("Spark");
        mySphere = myTr.Find("Sphere_spark");
        
        mycontroller = GameObject.Find("GameController").GetComponent<CharControl_upanddown2>(); 
    }
    void Update()
    {
        if (!rising)
        {
            // The bob is centred on originPos.z with amplitude A = 0.3, so z stays within 0.3 of
            // where it started.
            myTr.position = new Vector3(myTr.position.x, myTr.position.y, originPos.z + A * Mathf.Sin(w * Time.time));
            if (Vector3.Distance(transform.position,myPlayer[0].transform.position)<collectDistance && Vector3.Distance(transform.position,myPlayer[1].transform.position)<collectDistance)
            {
                // Setting rising also closes this branch, so the count goes up only once per
                // pickup.
                rising = true;
                Global.collectcount++;
              }

			if(Vector3.Distance(transform.position,myPlayer[0].transform.position)<collectDistance && Vector3.Distance(transform.position,myPlayer[1].transform.position)<collectDistance){
				beginrise=true;
			}
           
        }
		// After triggering, while both players stay within collectDistance + 2, it shifts 1 unit
		// along x every frame.
		if(beginrise&& Vector3.Distance(transform.position,myPlayer[0].transform.position)<(collectDistance+2)&& Vector3.Distance(transform.position,myPlayer[1].transform.position)<(collectDistance+2)){
			transform.position+=new Vector3(1f,0f,0f);
		}

        if (rising)
        {
            risetimer -= Time.deltaTime;
            GetComponent<ParticleSystem>().enableEmission = true;
            mySpark.GetComponent<ParticleSystem>().enableEmission = true;
            mySphere.GetComponent<ParticleSystem>().enableEmission = true;
            GetComponent<AudioSource>().enabled = true;
            if (Risespeed < riseSpeedMax)
            {
                // Risespeed grows by 0.1 per second until it reaches 6. It is added to z every
                // frame without time scaling: after 10 s the pickup moves about 1 unit per frame.
                Risespeed += upAc * Time.deltaTime;
            }
            transform.position += new Vector3(0, 0, Risespeed);
            
        }
    }

}
