/*
 * Pops a bubble sprite the first time either player comes within breakDist of it on the x–z plane,
 * ignoring height. A pop plays the bubble's particle burst and a snow bubble sound, then disables
 * its IntentionTarget.
 */
using UnityEngine;

public class breakBubble : MonoBehaviour {

    readonly int playerA = 0;
    readonly int playerB = 1;

    float breakDist;

    public NewSoundManager mySoundManager;

    public float rangeMod = 8;
    SpriteRenderer myRdr;
    ParticleSystem myPar;
    [SerializeField]
    float parCount;

    ParticleSystem.Burst[] burst = new ParticleSystem.Burst[] { new ParticleSystem.Burst(0.1f, 30, 50) };

    Transform[] playerTr = new Transform[2];

	// Use this for initialization
	void Start () {
        playerTr[playerA] = Utility.GetATr();
        playerTr[playerB] = Utility.GetBTr();
        // The range scales with the bubble's x scale: rangeMod 8 on a bubble scaled 2 gives 16
        // units.
        breakDist = rangeMod * transform.localScale.x;
        myRdr = GetComponent<SpriteRenderer>();
        mySoundManager = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();

        myPar = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {

        // Hiding the sprite on a pop makes this check a once-only guard, so the sound and the
        // burst fire a single time.
        if (myRdr.enabled)
        {
            if (Vector2.Distance(new Vector2(playerTr[playerA].position.x, playerTr[playerA].position.z), new Vector2(transform.position.x, transform.position.z)) < breakDist 
              || Vector2.Distance(new Vector2(playerTr[playerB].position.x, playerTr[playerB].position.z), new Vector2(transform.position.x, transform.position.z)) < breakDist)
            {
                myPar.Play();
                mySoundManager.PlaySnowBubbleSounds();
                myRdr.enabled = false;
                GetComponent<IntentionTarget>().enabled = false;
            }
        }

       // Copied each frame into a serialized field, so the live particle count shows in the
       // inspector.
       parCount = myPar.particleCount;

	}

}
