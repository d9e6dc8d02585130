/*
 * Drives a collectable that charges and then floats forward along z when a player comes near. Each
 * frame Update tints the circle and the spark sphere, and switches the particle systems on through
 * Recharging while either player is within chargeRange. It also eases a rising speed up or down,
 * and once that speed reaches riseSpeed the object latches into a permanent, accelerating drift.
 * FixedUpdate pushes it back along -z while it is idle, and Update clamps it so it never goes
 * behind its starting z and only its z coordinate ever changes.
 */
using UnityEngine;

public class RechargeCollectable : MonoBehaviour {

    readonly int playerA = 0;
    readonly int playerB = 1;

    /// <summary>
    /// Indexed by the four id fields below. Start fills every slot from this object and its named
    /// children, so Update and Recharging depend on those child objects existing.
    /// </summary>
    ParticleSystem[] chargedPartycles;
    Renderer circleRenderer;  //to change color

    /// <summary>
    /// Both entries must hold player transforms before Update runs, because nothing in this class
    /// assigns them.
    /// </summary>
    public Transform[] playerTr = new Transform[2];

    // 1 main particle
    int trail_id = 0;
    int shortTrail_id = 1;

    // 2 child particle
    int spark_id = 2;
    int sphere_spark_id = 3;
    int chargeParticleNum = 4;

    Transform myTr;
    Transform myCircle;

    // for charge
    float chargeRange = 6.0f;
    float brightness;
    float startBrightness = 0.1f;
    float TrailEmissionRate;
    float ShortTrailEmissionRate;
    float rechargingTimer = 10.0f;
    float rechargingTime = 10.0f;

    /// <summary>
    /// Set true by Recharging and cleared on any frame with no player in range. It drives
    /// acceleration in Update and stops the idle push in FixedUpdate.
    /// </summary>
    bool startrising = false;

    Vector3 originalPosition;

    /// <summary>
    /// Latches true and is never cleared here. Once it is set, the particles stay on and the object
    /// keeps accelerating whether or not any player is near.
    /// </summary>
    bool donerising = false;
    public float riseSpeed;
    private float tempSpeed;

	// Use this for initialization
	void Start () 
    {
        chargedPartycles = new ParticleSystem[chargeParticleNum];

        //transform cash
        myTr = transform;

        brightness = startBrightness;
        circleRenderer = myTr.Find("Circle").GetComponent<Renderer>();

        //chached particle
        //0.main Trail, 1.ShortTrail 2.child Spark 3.child sphere
        chargedPartycles[trail_id] = myTr.GetComponent<ParticleSystem>();
        chargedPartycles[shortTrail_id] = myTr.Find("ShortTrail").GetComponent<ParticleSystem>();
        chargedPartycles[spark_id] = myTr.Find("Spark").GetComponent<ParticleSystem>();
        chargedPartycles[sphere_spark_id] = myTr.Find("Sphere_spark").GetComponent<ParticleSystem>();

        ShortTrailEmissionRate = chargedPartycles[shortTrail_id].emissionRate;
        TrailEmissionRate = chargedPartycles[trail_id].emissionRate;


        startrising = false;

        originalPosition = transform.position;
        donerising = false;

        tempSpeed = 0;
	}
	
	// Update is called once per frame
	void Update () {

        circleRenderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, brightness));
        chargedPartycles[sphere_spark_id].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, brightness));
         


        if (Vector3.Distance(playerTr[playerA].position, myTr.position) < chargeRange
            || Vector3.Distance(playerTr[playerB].position, myTr.position) < chargeRange )
        {
            Recharging();
        }
        else
        {
            startrising = false;

            // Particles are switched off only before the rise has latched, so a collectable that
            // has finished rising keeps emitting after the players leave.
            if (!donerising)
            {
                chargedPartycles[sphere_spark_id].enableEmission = false;
                chargedPartycles[shortTrail_id].enableEmission = false;
                chargedPartycles[trail_id].enableEmission = false;
                chargedPartycles[spark_id].enableEmission = false;
                chargedPartycles[sphere_spark_id].enableEmission = false;

            }
        }

        if (startrising)
        {
            // tempSpeed ramps by 0.2 per second, so with riseSpeed 1 it takes about 5 seconds in
            // range to reach it.
            if (tempSpeed < riseSpeed)
            {
                tempSpeed += Time.deltaTime / 5.0f;
            }
            transform.position += new Vector3(0, 0, tempSpeed * Time.deltaTime);

            transform.Translate(Vector3.forward * tempSpeed * Time.deltaTime);
           

        }
        else
        {
            // Out of range, tempSpeed decays at the same 0.2 per second, and no forward movement
            // happens meanwhile.
            if ( tempSpeed > 0)
            {
                tempSpeed -= Time.deltaTime / 5.0f;
            }
        }

        // If riseSpeed is left at 0, the test 0 >= 0 latches donerising on the very first frame.
        if (tempSpeed >= riseSpeed)
        {
            donerising = true;
        }

        if ( donerising )
        {
            // riseSpeed itself now grows by 0.1 per second, so the drift keeps accelerating.
            riseSpeed += Time.deltaTime / 10.0f;
            transform.Translate(Vector3.forward * riseSpeed * Time.deltaTime);
        }


        // Together with the -z force in FixedUpdate, this holds an idle collectable at its
        // starting position.
        if (transform.position.z < originalPosition.z)
        {
            transform.position = originalPosition;
        }


        // Resetting the rotation each frame keeps the local forward used by Translate equal to
        // world +z. Pinning x and y leaves z as the only axis that moves.
        transform.rotation = Quaternion.identity;
        transform.position = new Vector3(originalPosition.x, originalPosition.y, transform.position.z);

	}

    void FixedUpdate()
    {
        if ( !startrising && !donerising)
        {
            GetComponent<Rigidbody>().AddForce(0, 0, -1.0f);
        }
    }

    /// <summary>
    /// Only turns emission on and raises startrising; the movement itself happens in Update.
    /// </summary>
    void Recharging()
    {
        chargedPartycles[sphere_spark_id].enableEmission = true;

        startrising = true;

        chargedPartycles[trail_id].enableEmission = true;
        chargedPartycles[sphere_spark_id].enableEmission = true;
        chargedPartycles[shortTrail_id].enableEmission = true;
        chargedPartycles[trail_id].enableEmission = true;
        chargedPartycles[spark_id].enableEmission = true;
    }


}
