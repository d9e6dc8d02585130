/*
 * Lights up a constellation star once either player comes within 8 units while the character's end
 * state is NONE. The first approach plays one Lv3 sound through the scene's NewSoundManager. From
 * then on Recharging runs every frame: it marks Constellationcharged, enables the sphere emission
 * and the circle renderer, and raises brightness, which Update writes into the circle's tint alpha
 * while keeping the tint's original colour. starLine reads Constellationcharged to fade in the
 * lines between stars.
 */
using UnityEngine;

public class SymbolParamidStar : MonoBehaviour {

    readonly int playerA = 0;
    readonly int playerB = 1;
    
    ParticleSystem chargedSphere;
    
    public Transform[] playerTr = new Transform[2];
    
    Transform myTr;
    
    // for charge
    float chargeRange = 8.0f;
    public float brightness;
    public float startBrightness = 0.1f;
    public bool Constellationcharged = false;
    public int constellationCount = 0;

    Renderer circleRenderer;  //to change color
    Color circleColor;

    /// <summary>
    /// Latches true on the first qualifying approach and is never cleared, so charging continues
    /// after the players leave.
    /// </summary>
    bool begincharge = false;
    bool playSound = false;

    // sound
    public NewSoundManager mySoundManager;
    
    // Use this for initialization
    void Start()
    {
        begincharge = false;
        playSound = false;

        myTr = transform;

        chargedSphere = myTr.Find("Sphere_spark").GetComponent<ParticleSystem>();

        chargedSphere.enableEmission = false;

        circleRenderer = myTr.Find("Circle").GetComponent<Renderer>();
        circleColor = circleRenderer.material.GetColor("_TintColor");

        brightness = startBrightness;
        mySoundManager = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();

        playerTr[playerA] = Utility.GetATr();
        playerTr[playerB] = Utility.GetBTr();

    }

	// Update is called once per frame
	void Update () {

        if (Vector3.Distance(playerTr[playerA].position, myTr.position) < chargeRange
            || Vector3.Distance(playerTr[playerB].position, myTr.position) < chargeRange)
        {
            if (CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE)
            {

                // playSound is raised only on the frame begincharge first flips, which gives one
                // sound per star.
                if (begincharge == false)
                {
                    playSound = true;

                }


                begincharge = true;


            }
        }

        if (playSound)
        {
            mySoundManager.PlayLv3Sounds();
            playSound = false;
        }

        if (begincharge)
            Recharging();

        circleRenderer.material.SetColor("_TintColor", new Color(circleColor.r, circleColor.g, circleColor.b, brightness));
    }


    void Recharging()
    {
        Constellationcharged = true;

        chargedSphere.enableEmission = true;
        circleRenderer.enabled = true;

        // Grows by 1 per second and stops once past 1, so the final value can overshoot slightly.
        // Starting from 0.1, full brightness takes about 0.9 seconds.
        if (brightness <= 1.0f)
            brightness += Time.deltaTime;
    }
}
