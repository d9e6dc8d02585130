/*
 * Activates when either player comes within 10 units: the sprite fades from half to full opacity,
 * its TestLv3Spin spin is enabled, a sound plays once, and the sibling Light_Back, shrunk to zero
 * at Start, grows.
 */
using UnityEngine;

public class WarmFloorActivate : MonoBehaviour {

    readonly int A = 0, B = 1;
    Transform[] playerTr = new Transform[2];
    Transform myTr;
    float chargeRange = 10f;
    public NewSoundManager mySoundManager;
    bool PlayWarmSound;
    bool beginScale;

	// Use this for initialization
	void Start () {
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
        playerTr[A] = Utility.GetATr();
        playerTr[B] = Utility.GetBTr();
        myTr = transform;
        myTr.parent.Find("Light_Back").localScale = new Vector3(0f, 0f, 0f);
        mySoundManager = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Vector3.Distance(playerTr[A].position, myTr.position) < chargeRange ||
            Vector3.Distance(playerTr[B].position, myTr.position) < chargeRange)
        {
            if (GetComponent<SpriteRenderer>().color.a < 1f)
            {
                GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, Time.deltaTime);
            }
            GetComponent<TestLv3Spin>().enabled = true;
            beginScale = true;
            if (!PlayWarmSound)
            {
                mySoundManager.PlayLv4Sounds(GetComponent<AudioSource>());
            }
            // Set after the first play so later frames in range do not replay the sound.
            PlayWarmSound = true;
        }

        if (beginScale)
        {
            Transform lightBack = myTr.parent.Find("Light_Back");
            // Grows 3 units per second on each axis until x reaches 7, about 2.3 s, and keeps
            // growing after the players leave because beginScale is never cleared.
            if (lightBack.localScale.x < 7f)
            {
                lightBack.localScale += new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime) * 3f;
            }
        }
	}
}
