/*
 * Plays sounds for the level scripts that call into it. Start gathers AudioSources from named
 * child groups and reads the z positions of several scene marker objects, and the Play methods
 * pick a source from a group and fire it with PlayOneShot. Most groups are walked with an index
 * that advances one step per call, then wraps to zero or jumps back by a random amount, so
 * repeated triggers give a varying sequence. Several index counters are static, so every instance
 * shares them and any instance's Start resets them. Update only drives the snow wind loop during
 * stage V, and the instance property lazily finds one manager in the scene and caches it.
 */
using UnityEngine;

public class NewSoundManager : MonoBehaviour
{
/***********************************************/
/*            Sounds Arrays                    */
/***********************************************/
    // Lv1 and Lv2 Sounds_piano
    public AudioSource[] Lv1Lv2Sounds = null;
    /// <summary>
    /// Index into Lv1Lv2Sounds for the next note. PlayLv1Lv2Sounds keeps it at or below range.
    /// </summary>
    static public int Lv1Lv2SoundCount = 0;
	static public int Lv1Lv2SoundArrayCount = 0;
    static public int Lv2SoundCount = 0;
	// Lv2 Laser Sounds
	public AudioSource[] Lv2LaserSounds1Lines = null;
	public AudioSource[] Lv2LaserSounds2Lines = null;
	public AudioSource[] Lv2LaserSounds3Lines = null;
	public AudioSource[] Lv2LaserSounds4Lines = null;
	public AudioSource[] Lv2LaserSounds5Lines = null;
    /// <summary>
    /// World z positions read in Start from scene objects of the same names. PlayLv2SoundsPart1 and
    /// PlayLv2SoundsPart2 compare the heights they are given against these.
    /// </summary>
    float Lv2SoundStartMark;
    float Lv2SoundMark1;
    float Lv2SoundMark2;
    float Lv2SoundMark3;
    // Lv2 Sounds Part1
    public AudioSource[] Lv2SoundsPart1_1;
    public AudioSource[] Lv2SoundsPart1_2;
    public AudioSource[] Lv2SoundsPart1_3;
    /// <summary>
    /// Round-robin index for each group; each one wraps to 0 after that group's last source.
    /// </summary>
    int Lv2SoundsPart1_1Count = 0;
    int Lv2SoundsPart1_2Count = 0;
    int Lv2SoundsPart1_3Count = 0;
    // Lv2 Sounds Part2 Series1
    public AudioSource[] Lv2SoundsPart2_1;
    public AudioSource[] Lv2SoundsPart2_2;
    public AudioSource[] Lv2SeriesSounds;
    int PlayLv2SeriesSoundCount = 0;
    int Lv2SoundsPart2_1Count = 0;
    int Lv2SoundsPart2_2Count = 0;

    public AudioSource[] Lv3Sounds;
	public AudioSource Lv2GatingSound;
	public AudioSource Lv3GatingSound;
    public AudioSource[] SpeedingSounds;
    public AudioSource Lv3BuildingLightUpSound;
    // lv4 sounds
    public AudioSource[] Lv4Sounds = null;
    // snow stair sounds
    public AudioSource[] SnowStairSounds = null;
    // lv5 Sounds
    public AudioSource[] Lv5Sounds = null;
    // snow bubble sounds
    public AudioSource[] SnowBubbleSounds = null;
    // snow wind sounds
    public AudioSource[] SnowWindSounds = null;
    // nebula sounds
    public AudioSource[] NebulaSounds = null;

/***********************************************/
/*                  Counts                     */
/***********************************************/
    // general sound counts
    // Lv1 Lv2 counts
	static public int SpeedingSoundsCount = 0;
	static public int Lv1Lv2SoundsCount = 0;
    static public int Lv2SeriesSoundCount = 0;
    // Lv3 counts
    static public int Lv3SoundCount = 0;
	// Lv4 counts
	static public int Lv4SoundCount = 0;
    // Lv5 counts
    static public int Lv5SoundCount = 0;
    // snow bubble counts
    static public int SnowBubbleSoundsCount = 0;
    // lv3 random
    private int lv3RandomLastTime = -1;
/***********************************************/
/*                 Marks                       */
/***********************************************/
    // snow circle falling mark
    float SnowCircleFallingMark;

/***********************************************/
/*               Various Helper                */
/***********************************************/
    private bool AddOnce = false;
    /// <summary>
    /// Highest index the Lv1Lv2 sequence climbs to before it jumps back; it is rerolled each time
    /// it is reached.
    /// </summary>
    private int range = 0;

    private static NewSoundManager _instance = null;

    void Start()
    {
        //Lv1 Lv2 SoundCounts
        Lv1Lv2SoundCount = 0;
        Lv1Lv2SoundArrayCount = 0;
        // Every Find in Start, and the GameObject.Find calls for the markers, expects the named
        // child or scene object to exist. A missing one leaves null, and Start throws on the
        // following GetComponent or transform access.
        Lv1Lv2Sounds = transform.Find("Lv1Lv2Sounds").GetComponentsInChildren<AudioSource>();
        Lv2SoundCount = 0;

		// Lv2 Lasers
		Lv2LaserSounds1Lines = transform.Find ("Lv2LaserSounds").Find ("1Lines").GetComponentsInChildren<AudioSource> ();
		Lv2LaserSounds2Lines = transform.Find ("Lv2LaserSounds").Find ("2Lines").GetComponentsInChildren<AudioSource> ();
		Lv2LaserSounds3Lines = transform.Find ("Lv2LaserSounds").Find ("3Lines").GetComponentsInChildren<AudioSource> ();
		Lv2LaserSounds4Lines = transform.Find ("Lv2LaserSounds").Find ("4Lines").GetComponentsInChildren<AudioSource> ();
		Lv2LaserSounds5Lines = transform.Find ("Lv2LaserSounds").Find ("5+Lines").GetComponentsInChildren<AudioSource> ();

        // Lv2Soundspart1
        Lv2SoundsPart1_1 = transform.Find("Lv2SoundsPart1_1").GetComponentsInChildren<AudioSource>();
        Lv2SoundsPart1_2 = transform.Find("Lv2SoundsPart1_2").GetComponentsInChildren<AudioSource>();
        Lv2SoundsPart1_3 = transform.Find("Lv2SoundsPart1_3").GetComponentsInChildren<AudioSource>();

        // Lv2Soundspart2
        Lv2SoundsPart2_1 = transform.Find("Lv2SoundsPart2_1").GetComponentsInChildren<AudioSource>();
        Lv2SoundsPart2_2 = transform.Find("Lv2SoundsPart2_2").GetComponentsInChildren<AudioSource>();

        // Lv2 Series Sounds
        Lv2SeriesSounds = transform.Find("Lv2SoundsSeries1").GetComponentsInChildren<AudioSource>();
		// Gating Sounds
		Lv2GatingSound = transform.Find ("Lv2GatingSound").GetComponent<AudioSource> ();
		Lv3GatingSound = transform.Find ("Lv3GatingSound").GetComponent<AudioSource> ();
        Lv3BuildingLightUpSound = transform.Find("Lv3BuildingLightUpSound").GetComponent<AudioSource>();

        //Lv3SoundsCount
        Lv3SoundCount = 0;
        Lv3Sounds = transform.Find("Lv3Sounds").GetComponentsInChildren<AudioSource>();

        // Lv4 sounds
        Lv4SoundCount = 0;
        Lv4Sounds = transform.Find("Lv4Sounds").GetComponentsInChildren<AudioSource>();

        // snow stair sounds
        SnowStairSounds = transform.Find("SnowStairSounds").GetComponentsInChildren<AudioSource>();

        // lv5 Sounds
        Lv5SoundCount = 0;
        Lv5Sounds = transform.Find("Lv5Sounds").GetComponentsInChildren<AudioSource>();

        // snow Bubble sounds
        SnowBubbleSounds = transform.Find("SnowBubbleSounds").GetComponentsInChildren<AudioSource>();
        SnowBubbleSoundsCount = 0;

        // snow Wind
        SnowWindSounds = transform.Find("SnowWindSounds").GetComponentsInChildren<AudioSource>();

        // nebula sounds
        NebulaSounds = transform.Find("NebulaSounds").GetComponentsInChildren<AudioSource>();


        // Integer Random.Range excludes its maximum. With 10 sources, range falls between 3 and 8,
        // so the Lv1Lv2 cycle never reaches the last source.
        range = Random.Range(3, Lv1Lv2Sounds.Length - 1);
        //sound count arrays init

        SpeedingSounds = transform.Find("SpeedingSounds").GetComponentsInChildren<AudioSource>();
        SpeedingSoundsCount = 0;

        // soundmarks init
        Lv2SoundStartMark = GameObject.Find("Lv2SoundStartMark").transform.position.z;
        Lv2SoundMark1 = GameObject.Find("Lv2SoundMark1").transform.position.z;
        Lv2SoundMark2 = GameObject.Find("Lv2SoundMark2").transform.position.z;
        Lv2SoundMark3 = GameObject.Find("Lv2SoundMark3").transform.position.z;
        SnowCircleFallingMark = GameObject.Find("SnowCircleFallingMark").transform.position.z;

    }

    void Update()
    {
        // snow wind
        if (CharacterManager.gameStage == CharacterManager.STAGE.V)
        {
            // Called every frame in stage V because the wind loop changes its volume a little on
            // each call.
            PlaySnowWindSounds();
        }
    }

    /// <summary>
    /// Looks up the first NewSoundManager in the scene on first use and caches it in _instance.
    /// Later calls return the cached one until it compares equal to null.
    /// </summary>
    public static NewSoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(NewSoundManager)) as NewSoundManager;
            }

            return _instance;
        }
    }

    // LV1An LV2 Sounds
    public void PlayLv1Lv2Sounds(AudioSource myAudio)
    {
        // Plays the current index and steps up until the index equals range, then rerolls range
        // and restarts at a random index below it. With range 5, calls play 0, 1, 2, 3, 4, 5; then
        // range might become 7 with a restart at, say, 2.
        Lv1Lv2Sounds[Lv1Lv2SoundCount].PlayOneShot(Lv1Lv2Sounds[Lv1Lv2SoundCount].clip, 0.7f);

        if (Lv1Lv2SoundCount < range)
            Lv1Lv2SoundCount++;
        else if (Lv1Lv2SoundCount == range)
        {
            range = Random.Range(3, Lv1Lv2Sounds.Length - 1);
            Lv1Lv2SoundCount = Random.Range(0, range);
        }
    }
    // Lv2Gating Sound play once per Lv2
    public void PlayLv2GatingSounds(float Volume)
    {
        // Plays through this object's own AudioSource with PlayOneShot, so repeated calls overlap
        // rather than cut each other off. The Lv3 gating and building light-up sounds below work
        // the same way.
        GetComponent<AudioSource>().PlayOneShot(Lv2GatingSound.clip, Volume);
    }

    public void PlayLv3GatingSounds(float Volume)
    {
        GetComponent<AudioSource>().PlayOneShot(Lv3GatingSound.clip, Volume);

    }

    public void PlayLv3BuildingLightUpSound(float Volume)
    {
        GetComponent<AudioSource>().PlayOneShot(Lv3BuildingLightUpSound.clip, Volume);

    }

    public void PlayLv1Lv2Sounds(AudioSource myAudio, float Volume)
    {
        // This overload plays whatever clip it is given, at the chosen volume, through this
        // object's AudioSource. The one-argument version instead walks Lv1Lv2Sounds.
        GetComponent<AudioSource>().PlayOneShot(myAudio.clip, Volume);
    }


    // part 1 sounds
    public void PlayLv2SoundsPart1(float Height)
    {
        // Heights between Lv2SoundStartMark and Lv2SoundMark1 are split into thirds, each with its
        // own round-robin group. With marks at 0 and 30, a height of 5 plays group 1, 15 plays
        // group 2 and 25 plays group 3; a height of 0, or 30 and above, plays nothing.
        if (Height > Lv2SoundStartMark)
        {
            if (Height < (Lv2SoundMark1 - Lv2SoundStartMark) / 3 + Lv2SoundStartMark)
            {
                Lv2SoundsPart1_1[Lv2SoundsPart1_1Count].PlayOneShot(Lv2SoundsPart1_1[Lv2SoundsPart1_1Count].clip, 1.0f);
                if (Lv2SoundsPart1_1Count < Lv2SoundsPart1_1.Length - 1)
                    Lv2SoundsPart1_1Count++;
                else
                    Lv2SoundsPart1_1Count = 0;
            }
            else if (Height < 2 * (Lv2SoundMark1 - Lv2SoundStartMark) / 3 + Lv2SoundStartMark)
            {
                Lv2SoundsPart1_2[Lv2SoundsPart1_2Count].PlayOneShot(Lv2SoundsPart1_2[Lv2SoundsPart1_2Count].clip, 1.0f);
                if (Lv2SoundsPart1_2Count < Lv2SoundsPart1_2.Length - 1)
                    Lv2SoundsPart1_2Count++;
                else
                    Lv2SoundsPart1_2Count = 0;
            }
            else if (Height < Lv2SoundMark1)
            {
                Lv2SoundsPart1_3[Lv2SoundsPart1_3Count].PlayOneShot(Lv2SoundsPart1_3[Lv2SoundsPart1_3Count].clip, 1.0f);
                if (Lv2SoundsPart1_3Count < Lv2SoundsPart1_3.Length - 1)
                    Lv2SoundsPart1_3Count++;
                else
                    Lv2SoundsPart1_3Count = 0;
            }

        }
    }

    // part 2 sounds
    public void PlayLv2SeriesSound(AudioSource myAudio)
    {
        // Cycles through Lv2SeriesSounds in order at full volume, wrapping to 0 after the last
        // source.
        Lv2SeriesSounds[PlayLv2SeriesSoundCount].PlayOneShot(Lv2SeriesSounds[PlayLv2SeriesSoundCount].clip, 1.0f);
        if (PlayLv2SeriesSoundCount < Lv2SeriesSounds.Length - 1)
            PlayLv2SeriesSoundCount++;
        else
            PlayLv2SeriesSoundCount = 0;
    }

    // part 2 sounds
    public void PlayLv2SoundsPart2(float Height)
    {
        // Only heights above Lv2SoundMark2 play. A height below Lv2SoundMark3 uses the first
        // group, and anything at or above it uses the second, with no upper limit.
        if (Height > Lv2SoundMark2)
        {
            if (Height < Lv2SoundMark3)
            {
                Lv2SoundsPart2_1[Lv2SoundsPart2_1Count].PlayOneShot(Lv2SoundsPart2_1[Lv2SoundsPart2_1Count].clip, 1.0f);
                if (Lv2SoundsPart2_1Count < Lv2SoundsPart2_1.Length - 1)
                    Lv2SoundsPart2_1Count++;
                else
                    Lv2SoundsPart2_1Count = 0;
            }
            else
            {
                Lv2SoundsPart2_2[Lv2SoundsPart2_2Count].PlayOneShot(Lv2SoundsPart2_2[Lv2SoundsPart2_2Count].clip, 1.0f);
                if (Lv2SoundsPart2_2Count < Lv2SoundsPart2_2.Length - 1)
                    Lv2SoundsPart2_2Count++;
                else
                    Lv2SoundsPart2_2Count = 0;
            }
        }
    }

    // Lv2 Laser Sounds
    public void PlayLaserSounds(int LaserNumber)
    {
		// Picks a random clip for each line count; Random.Range excludes its maximum, so the index
		// is 0 to 2 for most counts and 0 to 8 for four lines. Each group therefore needs at least
		// that many sources. Five or more lines share the last group, and values below 1 play
		// nothing.
		if (LaserNumber == 1) 
		{
			int randomIndex = Random.Range (0, 3);
			GetComponent<AudioSource>().PlayOneShot (Lv2LaserSounds1Lines [randomIndex].clip, 0.7f);
		} 
		else if (LaserNumber == 2) 
		{
			int randomIndex = Random.Range (0, 3);
			GetComponent<AudioSource> ().PlayOneShot (Lv2LaserSounds2Lines [randomIndex].clip, 0.7f);
		} 
		else if (LaserNumber == 3) 
		{
			int randomIndex = Random.Range (0, 3);
			GetComponent<AudioSource> ().PlayOneShot (Lv2LaserSounds3Lines [randomIndex].clip, 0.7f);
		} 
		else if (LaserNumber == 4) 
		{
			int randomIndex = Random.Range (0, 9);
			GetComponent<AudioSource> ().PlayOneShot (Lv2LaserSounds4Lines [randomIndex].clip, 0.7f);
		} 
		else if (LaserNumber >= 5) 
		{
			int randomIndex = Random.Range (0, 3);
			GetComponent<AudioSource> ().PlayOneShot (Lv2LaserSounds5Lines [randomIndex].clip, 0.7f);
		}
    }

    // Lv3Sounds
    public void PlayLv3Sounds()
    {
        Lv3Sounds[Lv3SoundCount].PlayOneShot(Lv3Sounds[Lv3SoundCount].clip, 0.5f);

        if (Lv3SoundCount < Lv3Sounds.Length - 1)
            Lv3SoundCount++;
        else if (Lv3SoundCount == Lv3Sounds.Length - 1)
        {
            // At the last index the sequence steps back by 1, 2 or 3 and never repeats the
            // previous step; new int() starts at 0, which forces at least one draw. With 8 sources
            // and a previous step of 2, index 7 falls back to 6 or 4. The group needs at least
            // four sources to keep the index non-negative.
            int newRandomIndex = new int();
            while (newRandomIndex == 0 || newRandomIndex == lv3RandomLastTime)
            {
                newRandomIndex = Random.Range( 1, 4 );
            }
            lv3RandomLastTime = newRandomIndex;
            Lv3SoundCount -= newRandomIndex;
        }
    }

    public void PlaySpeedingSounds()
    {
        SpeedingSounds[SpeedingSoundsCount].PlayOneShot(SpeedingSounds[SpeedingSoundsCount].clip, 0.7f);
        // After the last source the index drops back by 1 to 11 places, so at least twelve sources
        // keep it in range. For example, with 15 sources, index 14 can return to anything from 3
        // to 13.
        if (SpeedingSoundsCount < SpeedingSounds.Length - 1)
            SpeedingSoundsCount++;
        else if (SpeedingSoundsCount == SpeedingSounds.Length - 1)
            SpeedingSoundsCount -= Random.Range(1, 12);

    }

    // Lv4Sounds
    public void PlayLv4Sounds(AudioSource myAudio)
    {
        GetComponent<AudioSource>().PlayOneShot(myAudio.clip, 1.0f);
    }

    // snow stair sounds
    public void PlaySnowStairSounds(int number)
    {
        // number is used directly as the index with no wrapping, so callers must pass a valid
        // position in SnowStairSounds.
        SnowStairSounds[number].PlayOneShot(SnowStairSounds[number].clip, 1.0f);
    }

    // snow bubble sounds
    public void PlaySnowBubbleSounds()
    {
        SnowBubbleSounds[SnowBubbleSoundsCount].PlayOneShot(SnowBubbleSounds[SnowBubbleSoundsCount].clip, 1.0f);

        // Same pattern as the speeding sounds but with a step back of 1 to 3, so at least four
        // bubble sources are needed.
        if (SnowBubbleSoundsCount < SnowBubbleSounds.Length - 1)
            SnowBubbleSoundsCount++;
        else if (SnowBubbleSoundsCount == SnowBubbleSounds.Length - 1)
            SnowBubbleSoundsCount -= Random.Range(1, 4);
    }

    // snow wind
    public void PlaySnowWindSounds()
    {
        // The wind plays while the blow is active or about to start, or while player B is past the
        // falling mark before the blizzard finishes. Otherwise the loop fades at a fifth per
        // second through SoundFadeOut and stops once its volume reaches 0.
        if (SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.BLOW ||
            SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.PRE ||
            (Utility.GetBTr().position.z > SnowCircleFallingMark && !SnowLevelManager.SnowBlizzardFinished))
        {
            if (!SnowWindSounds[0].isPlaying)
                SnowWindSounds[0].Play();
            // Raises the volume by a sixth per second, so a silent loop reaches full volume in
            // about 6 seconds of calls.
            if (SnowWindSounds[0].volume <= 1.0f)
                SnowWindSounds[0].volume += Time.deltaTime / 6.0f;
        }
        else
            SoundFadeOut(SnowWindSounds[0], 0, 5, true);
    }

    // Lv5Sounds
    public void PlayLv5Sounds(int HitSelect)
    {
        // Only 0 and 1 are handled, at volumes 0.7 and 0.4; any other value plays nothing.
        if (HitSelect == 0)
            Lv5Sounds[HitSelect].PlayOneShot(Lv5Sounds[HitSelect].clip, 0.7f);
        else if (HitSelect == 1)
            Lv5Sounds[HitSelect].PlayOneShot(Lv5Sounds[HitSelect].clip, 0.4f);
    }

    /// <summary>
    /// Lowers the volume by deltaTime / fadeSpeed on each call, so fadeSpeed is the number of
    /// seconds to fade one full unit and the method must be called every frame. Stop only takes
    /// effect once the volume has reached 0, not merely fadeVolume.
    /// </summary>
    public void SoundFadeOut(AudioSource FadeMusic, float fadeVolume, float fadeSpeed, bool Stop)
    {
        if (FadeMusic.volume > fadeVolume)
        {
            FadeMusic.volume -= Time.deltaTime / fadeSpeed;
        }
        if (Stop && FadeMusic.volume <= 0.0f)
            FadeMusic.Stop();
    }

}
