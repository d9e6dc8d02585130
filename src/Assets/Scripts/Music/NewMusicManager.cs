/*
 * Chooses and mixes the game's layered background music from where the two players are and from
 * the static stage flags of other managers. Start caches child AudioSources by name and reads
 * scene marker objects into z marks and x boundaries. Each Update first picks a MusicStage from a
 * chain of checks, where a later match overwrites an earlier one, and then calls
 * MusicStageManager. MusicStageManager starts, stops and crossfades sources for that stage. Most
 * fades go through MusicFadeOut and MusicFadeIn, which move a volume by one step per frame.
 */
using UnityEngine;

public class NewMusicManager : MonoBehaviour
{

    /// <summary>
    /// Stage chosen each frame in Update and read by MusicStageManager; the value stays as it is on
    /// frames where no check in Update matches.
    /// </summary>
    public enum MusicStage
    {
        None,
        Begin,
        Lv2,
        Lv2ToLv3,
        Lv3,
        Lv4,
        Lv5,
        END,
        Speeding,
        Credit
    };

    /// <summary>
    /// Indexes into playerTr; the index is also the order in which Start fills that array.
    /// </summary>
    private readonly int PlayerA = 0;
    private readonly int PlayerB = 1;

    /* Sound */
    AudioSource ObjFly;

    AudioSource ObjLv2To3Part1;
    AudioSource ObjLv2To3Part2;
    AudioSource ObjLv2Pad;
    AudioSource ObjMeteor1;
    AudioSource ObjMeteor2;
    AudioSource ObjMeteor3;
    AudioSource ObjNight;
    AudioSource ObjNightPiano;
    AudioSource ObjWind;
    AudioSource ObjQuietSnow;
    AudioSource ObjSpeedingDemo;
    AudioSource ObjDeathDemo;
    AudioSource ObjRanShao1Demo;
    AudioSource ObjRanShao2Demo;
    AudioSource ObjRanShao3Demo;
    AudioSource ObjRanShao4Demo;
    AudioSource ObjDeathandRebirth;
    AudioSource ObjDeathandRebirthChoir;
    AudioSource ObjLv2BGMPart1;
    AudioSource ObjLv2BGMPart2;
    AudioSource EndingSong;
    AudioSource ObjDeathandRebirthEnding;
    AudioSource ObjDeathandRebirthEndingPad1;
    AudioSource ObjDeathandRebirthEndingPad2;
    AudioSource BurningA1To4;
    AudioSource BurningB1;
    AudioSource BurningB2To4;
    AudioSource BurningC1To2;
    AudioSource BurningC3To4;
    AudioSource BurningD2To4;
    AudioSource BurningE1To2;
    AudioSource BurningE3To4;
    AudioSource BurningF4;
    AudioSource BurningE5;
    /// <summary>
    /// Filled in Start with every AudioSource under the "Lv3BuildingMusics" child; the Speeding
    /// code indexes entries 0 to 3 directly, so that child needs at least four sources.
    /// </summary>
    public AudioSource[] Lv3BuildingMusics;

    /// <summary>
    /// Static, so other scripts read the same value; Start resets it to None.
    /// </summary>
    public static MusicStage myMusicStage;

    /// <summary>
    /// World z positions read from marker objects in Start, compared against the players' z to
    /// decide stage and layer changes; any value set in the inspector is overwritten.
    /// </summary>
    public float Lv2Mark;
    public float Lv2ToLv3Mark;
    public float Lv3ToLv4Mark;
    public float StormStartMark;
    public float StormEndMark;
    public float Lv4ToLv5Mark;
    public float EndMark;

    public float RanShao2Mark;
    public float JiaSuMark;
    public float NingJingMark;
    public float SnowCircleFallingMark;
    public float BurningMark1;
    public float BurningMark2;
    public float BurningMark3;
    /// <summary>
    /// Seconds needed to move a volume by a full 1.0 in the fades that use it: with 10, a fade from
    /// 1 to 0 lasts about 10 seconds.
    /// </summary>
    public float audioChangeSpeed = 10;//更換音樂的速度
    /// <summary>
    /// Counted down in the Lv5 stage before the meteor layers start; it is not reset anywhere, so a
    /// second entry into Lv5 skips the pause.
    /// </summary>
    public float meteorSilentTime = 5;//流星的過渡時間

    Transform[] playerTr = new Transform[2];

    /// <summary>
    /// World x positions read in Start; only the Lv1 pair is compared, in the Begin stage, to
    /// detect player A leaving the playable width.
    /// </summary>
    private float Lv1LeftBoundary;
    private float Lv1RightBoundary;
    private float Lv2LeftBoundary;
    private float Lv2RightBoundary;
    private float Lv3LeftBoundary;
    private float Lv3RightBoundary;
    private float Lv4LeftBoundary;
    private float Lv4RightBoundary;
    private float Lv5LeftBoundary;
    private float Lv5RightBoundary;
    private float Lv6LeftBoundary;
    private float Lv6RightBoundary;
    public Transform testAtempt;

    public GameObject myController;

    public Transform Lv2HaloSize;
    private float Lv2SoundMark1;
    private float Lv2SoundMark2;
    private float Lv2SoundMark4;

    /// <summary>
    /// Seconds to wait after the burning layers have stopped before DeathandRebirth and its choir
    /// start; decremented in place and never reset.
    /// </summary>
    public float waitendingtime = 1.5f;

    private bool rebirthPlayed = false;

    static private NewMusicManager _instance;
    /// <summary>
    /// Lazy lookup: the first read searches the scene and caches the result, so it returns null
    /// only while no NewMusicManager exists.
    /// </summary>
    static public NewMusicManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<NewMusicManager>();
            }
            return _instance;
        }
    }

    void Start()
    {
        // Caches both player transforms once; every position check below reads them each frame.
        playerTr[PlayerA] = Utility.GetATr();
        playerTr[PlayerB] = Utility.GetBTr();
        // Child lookups by exact name; if a child is renamed or missing, transform.Find returns
        // null and GetComponent throws here.
        ObjFly = transform.Find("Fly").GetComponent<AudioSource>();
        ObjLv2To3Part1 = transform.Find("Lv2To3Part1").GetComponent<AudioSource>();
        // Part1 starts silent; the Lv2ToLv3 stage raises it to 1 before player B reaches
        // Lv2ToLv3Mark.
        ObjLv2To3Part1.volume = 0;
        ObjLv2To3Part2 = transform.Find("Lv2To3Part2").GetComponent<AudioSource>();
        ObjMeteor1 = transform.Find("Meteor1").GetComponent<AudioSource>();
        ObjMeteor3 = transform.Find("Meteor3").GetComponent<AudioSource>();
        ObjNight = transform.Find("Night").GetComponent<AudioSource>();
        ObjNightPiano = transform.Find("NightPiano").GetComponent<AudioSource>();
        ObjWind = transform.Find("Wind").GetComponent<AudioSource>();
        ObjQuietSnow = transform.Find("SnowQuiet").GetComponent<AudioSource>();
        ObjSpeedingDemo = transform.Find("SpeedingDemo").GetComponent<AudioSource>();
        ObjDeathDemo = transform.Find("DeathDemo").GetComponent<AudioSource>();
        ObjDeathandRebirth = transform.Find("DeathandRebirth").GetComponent<AudioSource>();
        ObjDeathandRebirthChoir = transform.Find("DeathandRebirthChoir").GetComponent<AudioSource>();
        ObjLv2BGMPart1 = transform.Find("Lv2BGMPart1").GetComponent<AudioSource>();
        ObjLv2BGMPart2 = transform.Find("Lv2BGMPart2").GetComponent<AudioSource>();
        ObjLv2Pad = transform.Find("Lv2Pad").GetComponent<AudioSource>();
        Lv3BuildingMusics = transform.Find("Lv3BuildingMusics").GetComponentsInChildren<AudioSource>();
        EndingSong = transform.Find("EndingSong").GetComponent<AudioSource>();
        ObjDeathandRebirthEnding = transform.Find("DeathandRebirth Ending").GetComponent<AudioSource>();
        ObjDeathandRebirthEndingPad1 = transform.Find("DeathandRebirth EndingPad1").GetComponent<AudioSource>();
        ObjDeathandRebirthEndingPad2 = transform.Find("DeathandRebirth EndingPad2").GetComponent<AudioSource>();
        BurningA1To4 = transform.Find("BurningA1-4").GetComponent<AudioSource>();
        BurningB1 = transform.Find("BurningB1").GetComponent<AudioSource>();
        BurningB2To4 = transform.Find("BurningB2-4").GetComponent<AudioSource>();
        BurningC1To2 = transform.Find("BurningC1-2").GetComponent<AudioSource>();
        BurningC3To4 = transform.Find("BurningC3-4").GetComponent<AudioSource>();
        BurningD2To4 = transform.Find("BurningD2-4").GetComponent<AudioSource>();
        BurningE1To2 = transform.Find("BurningE1-2").GetComponent<AudioSource>();
        BurningE3To4 = transform.Find("BurningE3-4").GetComponent<AudioSource>();
        BurningF4 = transform.Find("BurningF4").GetComponent<AudioSource>();
        BurningE5 = transform.Find("BurningE5").GetComponent<AudioSource>();
        myController = GameObject.Find("GameController");

        // Wind starts silent and is raised only in the Lv4 stage; the piano starts below full and
        // rises in the Begin stage.
        ObjWind.volume = 0;
        ObjNightPiano.volume = 0.7f;

        // Only the z coordinate of each marker is kept, because progress is measured along z; each
        // named object must exist or this line throws.
        Lv2Mark = GameObject.Find("Lv2Mark").transform.position.z;
        Lv2SoundMark1 = GameObject.Find("Lv2SoundMark1").transform.position.z;
        Lv2SoundMark2 = GameObject.Find("Lv2SoundMark2").transform.position.z;
        Lv2SoundMark4 = GameObject.Find("Lv2SoundMark4").transform.position.z;
        Lv2ToLv3Mark = GameObject.Find("Lv2ToLv3Mark").transform.position.z;
        Lv3ToLv4Mark = GameObject.Find("Lv3ToLv4Mark").transform.position.z;
        StormStartMark = GameObject.Find("StormStartMark").transform.position.z;
        StormEndMark = GameObject.Find("StormEndMark").transform.position.z;
        Lv4ToLv5Mark = GameObject.Find("Lv4ToLv5Mark").transform.position.z;
        EndMark = GameObject.Find("EndMark").transform.position.z;
        RanShao2Mark = GameObject.Find("RanShao2Mark").transform.position.z;
        JiaSuMark = GameObject.Find("JiaSuMark").transform.position.z;
        NingJingMark = GameObject.Find("NingJingMark").transform.position.z;
        SnowCircleFallingMark = GameObject.Find("SnowCircleFallingMark").transform.position.z;
        BurningMark1 = GameObject.Find("BurningMark1").transform.position.z;
        BurningMark2 = GameObject.Find("BurningMark2").transform.position.z;
        BurningMark3 = GameObject.Find("BurningMark3").transform.position.z;

        // Only x is kept here, giving the left and right limits used for the Begin stage boundary
        // check.
        Lv1LeftBoundary = GameObject.Find("Lv1LeftBoundary").transform.position.x;
        Lv1RightBoundary = GameObject.Find("Lv1RightBoundary").transform.position.x;
        Lv2LeftBoundary = GameObject.Find("Lv2LeftBoundary").transform.position.x;
        Lv2RightBoundary = GameObject.Find("Lv2RightBoundary").transform.position.x;
        Lv3LeftBoundary = GameObject.Find("Lv3LeftBoundary").transform.position.x;
        Lv3RightBoundary = GameObject.Find("Lv3RightBoundary").transform.position.x;
        Lv4LeftBoundary = GameObject.Find("Lv4LeftBoundary").transform.position.x;
        Lv4RightBoundary = GameObject.Find("Lv4RightBoundary").transform.position.x;
        Lv5LeftBoundary = GameObject.Find("Lv5LeftBoundary").transform.position.x;
        Lv5RightBoundary = GameObject.Find("Lv5RightBoundary").transform.position.x;
        Lv6LeftBoundary = GameObject.Find("Lv6LeftBoundary").transform.position.x;
        Lv6RightBoundary = GameObject.Find("Lv6RightBoundary").transform.position.x;


        myMusicStage = MusicStage.None;
    }

    /// <summary>
    /// Seconds accumulated while CharacterManager.Lv6Stage is FALL.
    /// </summary>
    private float revivetime = 0;

    private bool SpeedDemoHasPlayed = false;

    /// <summary>
    /// Seconds per unit of volume for the Begin stage fades; with 15, leaving the boundary takes
    /// the piano from 1 to 0 in 15 seconds.
    /// </summary>
    private float BoundaryDecreaseRate = 15;

    private float waitdeathtime = 3;

    /// <summary>
    /// Target volume for the death-and-rebirth choir in the ending; set every frame in the END
    /// stage from the end state and input.
    /// </summary>
    private float ChoirVolumeSet = 0;

    private bool Ranshao1Played = false;
    private bool Ranshao2Played = false;
    private bool Ranshao2LoopEnd = false;

    private bool Ranshao3Played = false;
    private bool Ranshao3LoopEnd = false;

    private bool NingJingPlayed = false;
    private bool JiaSuPlayed = false;

    void Update()
    {
        // Counts time spent falling in level 6; nothing else in this method depends on it.
        if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.FALL)
        {
            revivetime += Time.deltaTime;
        }

        #region Lv1
        // Update checks stages roughly in game order, and each later match overwrites
        // myMusicStage. The effective priority is therefore Credit, END, Lv5, Speeding, Lv4, Lv2,
        // then Begin.
        if (CharacterManager.gameStage >= CharacterManager.STAGE.II)
        {
            if (playerTr[PlayerB].position.z < Lv2Mark)
            {
                myMusicStage = MusicStage.Begin;
            }
        }
        #endregion
        #region Lv2
        if (playerTr[PlayerB].position.z > Lv2Mark)
        {

            // The 100-unit gap before Lv2ToLv3Mark leaves the stage unchanged near the transition,
            // so the value set earlier carries over.
            if (playerTr[PlayerB].position.z < (Lv2ToLv3Mark - 100) && CharacterManager.gameStage == CharacterManager.STAGE.II)
            {
                myMusicStage = MusicStage.Lv2;
            }
        }
        #endregion
        #region Lv2ToLv3
        // Test path: while the controller's CharacterManager reports isTesting, the level-3 music
        // is started here directly, whatever the stage. GetComponent runs on every frame.
        if (myController.GetComponent<CharacterManager>().isTesting)
        {
            if (playerTr[PlayerB].position.z > Lv2ToLv3Mark && Level3Finished.isFinished == false)
            {
                if (playerTr[PlayerB].position.z < Lv3ToLv4Mark)
                {
                    if (!ObjFly.isPlaying)
                    {
                        ObjFly.Play();
                    }
                    for (int i = 0; i < Lv3BuildingMusics.Length; i++)
                    {
                        if (!Lv3BuildingMusics[i].isPlaying)
                        {
                            Lv3BuildingMusics[i].Play();
                        }
                    }
                    // With stop set, the night layers fade over 5 seconds and are stopped at zero,
                    // so they do not keep playing silently.
                    MusicFadeOut(ObjNight, 0, 5, true);
                    MusicFadeOut(ObjNightPiano, 0, 5, true);
                }

            }
        }
        #endregion
        #region Lv3
        // This region selects the Lv4 (storm) stage for player B between Lv3ToLv4Mark and
        // Lv4ToLv5Mark.
        if (playerTr[PlayerB].position.z > Lv3ToLv4Mark)
        {
            if (playerTr[PlayerB].position.z < Lv4ToLv5Mark)
            {
                myMusicStage = MusicStage.Lv4;
            }
        }
        #endregion
        #region Speeding
        // During the fifth level-3 sublevel, the flight layer fades over 13 seconds and the four
        // building layers over 10, each stopped once silent.
        if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel5 && CharacterManager.gameStage == CharacterManager.STAGE.III)
        {
            MusicFadeOut(ObjFly, 0, 13, true);
            MusicFadeOut(Lv3BuildingMusics[0], 0, 10, true);
            MusicFadeOut(Lv3BuildingMusics[1], 0, 10, true);
            MusicFadeOut(Lv3BuildingMusics[2], 0, 10, true);
            MusicFadeOut(Lv3BuildingMusics[3], 0, 10, true);
        }

        // Speeding needs B before Lv3ToLv4Mark; Lv4 needs B past it, so the two never match on the
        // same frame.
        if (Level3Finished.isFinished == true)
        {
            if (playerTr[PlayerB].position.z < Lv3ToLv4Mark)
            {
                myMusicStage = MusicStage.Speeding;
            }
        }
        #endregion

        #region Lv5
        // Past Lv4ToLv5Mark this overwrites Lv4 and every earlier stage.
        if (playerTr[PlayerB].position.z > Lv4ToLv5Mark)
        {
            myMusicStage = MusicStage.Lv5;
        }
        #endregion
        #region END
        // Any of the three level-6 states selects END, which overrides all position-based stages.
        if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.FALL
            | CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.REVIVE | CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH)
        {
            myMusicStage = MusicStage.END;
        }
        #endregion
        #region Credit
        // Checked last, so the Credit test level wins over every other stage.
        if (TestManager._TestLevel == TestManager.TESTINGLEVEL.Credit)
        {
            myMusicStage = MusicStage.Credit;
        }
        #endregion
        // Acts on the stage just chosen; being the last call, it sees this frame's final value.
        MusicStageManager();
    }

    /// <summary>
    /// Each call lowers the first source and raises the second by the frame time, so about one
    /// second of per-frame calls swaps them fully. Both AudioSources are looked up with
    /// GetComponent on every call.
    /// </summary>
    public void switchMusic(Transform audio1ClipName, Transform audio2ClipName, float Targetvolume)
    {
        audio1ClipName.GetComponent<AudioSource>().volume -= Time.deltaTime;
        audio2ClipName.GetComponent<AudioSource>().volume += Time.deltaTime;
    }


    /// <summary>
    /// Runs once per frame from Update. Most branches call MusicFadeOut or MusicFadeIn each frame,
    /// so a fade advances only while its stage stays selected.
    /// </summary>
    private void MusicStageManager()
    {
        switch (myMusicStage)
        {
            case MusicStage.Begin:
                #region Begin

                // Fades out any Lv2 music without stopping it, which covers walking back from
                // level 2 to the start.
                MusicFadeOut(ObjLv2BGMPart1, 0, audioChangeSpeed, false);
                MusicFadeOut(ObjLv2BGMPart2, 0, audioChangeSpeed, false);

                if (!ObjNightPiano.isPlaying)
                {
                    ObjNightPiano.Play();
                }
                // Outside the level-1 x limits, the night bed fades toward 0.5 and the piano
                // toward silence, each at 1/15 per second.
                if ((playerTr[PlayerA].position.x > Lv1RightBoundary || playerTr[PlayerA].position.x < Lv1LeftBoundary))
                {
                    MusicFadeOut(ObjNight, 0.5f, BoundaryDecreaseRate, false);
                    MusicFadeOut(ObjNightPiano, 0, BoundaryDecreaseRate, false);
                }
                else
                {
                    if (ObjNight.volume < 1)
                    {
                        // Inside the limits, both rise at 2/15 per second, so from 0 they reach
                        // full in 7.5 seconds; Unity keeps volume within 0 to 1.
                        ObjNight.volume += (Time.deltaTime / BoundaryDecreaseRate) * 2;
                    }
                    if (ObjNightPiano.volume < 1)
                    {
                        ObjNightPiano.volume += (Time.deltaTime / BoundaryDecreaseRate) * 2;
                    }
                }
                #endregion
                break;

            case MusicStage.Lv2:
                #region Lv2

                // Pad and first BGM part start here and keep playing; the parts below only move
                // volumes.
                if (!ObjLv2Pad.isPlaying)
                {
                    ObjLv2Pad.Play();
                }
                if (!ObjLv2BGMPart1.isPlaying)
                {
                    ObjLv2BGMPart1.Play();
                }
                // Player A's z picks the mix. Before SoundMark1, Part1 comes back to 1 and Part2
                // fades out. Between SoundMark1 and SoundMark4, the mix crossfades to Part2 at
                // 0.7. Past SoundMark4, Part2 fades at a quarter of the usual rate, 40 seconds per
                // unit with the default speed.
                if (playerTr[PlayerA].position.z > Lv2SoundMark1)
                {

                    if (playerTr[PlayerA].position.z > Lv2SoundMark4)
                    {
                        MusicFadeOut(ObjLv2BGMPart2, 0, audioChangeSpeed * 4, false);

                    }
                    else
                    {
                        MusicFadeOut(ObjLv2BGMPart1, 0, audioChangeSpeed, false);
                        MusicFadeIn(ObjLv2BGMPart2, .7f, audioChangeSpeed);
                        if (!ObjLv2BGMPart2.isPlaying)
                        {
                            ObjLv2BGMPart2.Play();
                        }
                    }
                }
                else
                {
                    MusicFadeOut(ObjLv2BGMPart2, 0, audioChangeSpeed, false);
                    MusicFadeIn(ObjLv2BGMPart1, 1f, audioChangeSpeed);
                }


                // The level-1 night layers fade at twice the normal rate, 5 seconds per unit with
                // the default, but keep playing at zero.
                MusicFadeOut(ObjNightPiano, 0, audioChangeSpeed / 2, false);
                MusicFadeOut(ObjNight, 0, audioChangeSpeed / 2, false);

                #endregion
                break;

            case MusicStage.Lv2ToLv3:
                #region Lv2ToLv3
                // Level-1 and level-2 layers fade out and are stopped before the transition music
                // takes over.
                MusicFadeOut(ObjNight, 0, audioChangeSpeed, true);
                MusicFadeOut(ObjNightPiano, 0, audioChangeSpeed, true);
                MusicFadeOut(ObjLv2BGMPart2, 0, audioChangeSpeed, true);
                MusicFadeOut(ObjLv2Pad, 0, audioChangeSpeed, true);

                // Skipped during sublevel 5, where Update fades the level-3 layers out instead.
                if (Level3Manager.myLv3Stage != Level3Manager.Level3Stage.Sublevel5)
                {
                    if (playerTr[PlayerB].position.z > Lv2ToLv3Mark)
                    {
                        // Part2 starts only while Part1 is still above 0.1, that is in the first
                        // seconds after crossing the mark, so it cannot restart once Part1 has
                        // faded.
                        if (!ObjLv2To3Part2.isPlaying && ObjLv2To3Part1.GetComponent<AudioSource>().volume > .1f)
                        {
                            ObjLv2To3Part2.Play();
                            ObjLv2To3Part2.volume = 0.7f;
                        }
                        // Part1 falls by 1/audioChangeSpeed per second; from 1 to 0.1 takes 9
                        // seconds with the default 10.
                        ObjLv2To3Part1.volume -= Time.deltaTime / audioChangeSpeed;

                        // The level-3 layers come in when Part2 has finished or passed 33 seconds,
                        // and only after Part1 has faded to 0.1 or below.
                        if (!ObjLv2To3Part2.isPlaying || ObjLv2To3Part2.time > 33)
                        {
                            if (ObjLv2To3Part1.GetComponent<AudioSource>().volume <= 0.1f)
                            {
                                for (int i = 0; i < Lv3BuildingMusics.Length; i++)
                                {
                                    if (!Lv3BuildingMusics[i].isPlaying)
                                    {
                                        Lv3BuildingMusics[i].Play();
                                    }
                                }
                                if (!ObjFly.isPlaying)
                                {
                                    ObjFly.Play();
                                    // The volume is set only at the moment the flight layer
                                    // starts, so later changes elsewhere are not undone here.
                                    ObjFly.volume = 0.5f;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Before the mark, Part1 is held at full volume every frame, which undoes
                        // any partial fade from stepping back across the mark.
                        if (!ObjLv2To3Part1.isPlaying)
                        {
                            ObjLv2To3Part1.Play();
                        }
                        ObjLv2To3Part1.volume = 1;
                    }
                }

                #endregion
                break;

            case MusicStage.Speeding:
                #region Speeding
                // Twenty-second fades, stopped at zero, clear the level-3 music before the
                // speeding cue.
                MusicFadeOut(ObjFly, 0, 20, true);
                MusicFadeOut(Lv3BuildingMusics[0], 0, 20, true);
                MusicFadeOut(Lv3BuildingMusics[1], 0, 20, true);
                MusicFadeOut(Lv3BuildingMusics[2], 0, 20, true);
                MusicFadeOut(Lv3BuildingMusics[3], 0, 20, true);
                // The flag limits the speeding cue to one play for the lifetime of this component.
                if (!ObjSpeedingDemo.isPlaying && SpeedDemoHasPlayed == false)
                {
                    ObjSpeedingDemo.PlayOneShot(ObjSpeedingDemo.clip);
                    SpeedDemoHasPlayed = true;
                }
                #endregion
                break;

            case MusicStage.Lv4:
                #region Storm

                // Stopped outright rather than faded; Stop is called every frame of this stage.
                ObjNight.Stop();

                MusicFadeOut(ObjSpeedingDemo, 0, 10, true);
                if (!ObjWind.isPlaying)
                {
                    ObjWind.Play();
                }

                // In the blizzard zone the wind climbs at 1/4 per second until it reaches 0.5.
                if (playerTr[PlayerB].position.z > SnowCircleFallingMark && SnowLevelManager.SnowBlizzardFinished == false)
                {
                    if (ObjWind.volume < .5f)
                    {
                        ObjWind.volume += Time.deltaTime / 4;
                    }
                }
                else
                {
                    if (SnowLevelManager.windSpeed > 0)
                    {
                        // Otherwise the wind chases windSpeed/400 at 1/6 per second and snaps to
                        // it once within one step. For example, windSpeed 200 gives 0.5; from 0.3
                        // at 60 fps it rises about 0.0028 per frame until within one step, then is
                        // set to exactly 0.5.
                        if (ObjWind.volume > ((SnowLevelManager.windSpeed / 400) + (Time.deltaTime / 6)))
                        {
                            ObjWind.volume -= Time.deltaTime / 6;
                        }
                        else if (ObjWind.volume < ((SnowLevelManager.windSpeed / 400) - (Time.deltaTime / 6)))
                        {
                            ObjWind.volume += Time.deltaTime / 6;
                        }
                        else ObjWind.volume = (SnowLevelManager.windSpeed / 400);
                    }
                    else
                    {
                        // With no wind speed, the wind fades over 3 seconds per unit but keeps
                        // playing.
                        MusicFadeOut(ObjWind, 0, 3, false);
                    }
                }

                if (playerTr[PlayerA].position.z < StormEndMark && playerTr[PlayerA].position.z > StormStartMark && SnowLevelManager.SnowBlizzardFinished == false)
                {
                }

                // After the blizzard, quiet snow starts at 0.7 while the wind fades out over 10
                // seconds per unit.
                if (SnowLevelManager.SnowBlizzardFinished == true)
                {
                    if (!ObjQuietSnow.isPlaying)
                    {
                        ObjQuietSnow.Play();
                        ObjQuietSnow.volume = 0.7f;
                    }
                }

                if (playerTr[PlayerB].position.z > Lv3ToLv4Mark && playerTr[PlayerB].position.z < (Lv3ToLv4Mark + 200))
                {
                    if (SnowLvStarLight.StartLight == false)
                    {
                        if (ObjWind.volume < 0.4f)
                        {

                        }
                    }
                    else if (SnowLvStarLight.StartLight == true && playerTr[PlayerB].position.z < (Lv3ToLv4Mark + 50) && ObjWind.volume < 0.6f)
                    {
                    }
                }

                if (playerTr[PlayerB].position.z > (Lv3ToLv4Mark + 50) && playerTr[PlayerB].position.z < StormStartMark && !ObjQuietSnow.isPlaying)
                {
                    if (Mathf.Abs(playerTr[PlayerA].position.z - playerTr[PlayerB].position.z) < 10 && SnowLvStarLight.StartLight == true)
                    {
                    }
                }


                if (playerTr[PlayerB].position.z > StormStartMark && playerTr[PlayerB].position.z < (Lv4ToLv5Mark - 200))
                {

                }
                // Operator order gives (deltaTime / audioChangeSpeed) * 2, so the flight layer
                // loses 0.2 per second with the default and is silent within 5 seconds.
                if (ObjFly.volume > 0)
                    ObjFly.volume -= Time.deltaTime / audioChangeSpeed * 2;

                if (SnowLevelManager.SnowBlizzardFinished == true)
                {
                    MusicFadeOut(ObjWind, 0, 10, false);
                }
                #endregion
                break;

            case MusicStage.Lv5:
                #region Lv5 Meteors

                // Storm layers fade while the night bed restarts for the meteor section.
                if (ObjWind.volume > 0)
                {
                    ObjWind.volume -= Time.deltaTime / 4;
                }
                MusicFadeOut(ObjQuietSnow, 0, 5, false);

                if (!ObjNight.isPlaying)
                {
                    ObjNight.Play();
                }

                // During the countdown the night bed is held at 0.6; after it the meteors start,
                // night drops at 0.2 per second (0.6 to 0 in 3 seconds) and Meteor1 rises at 1/3
                // per second.
                if (meteorSilentTime > 0)
                {

                    meteorSilentTime -= Time.deltaTime;
                    ObjNight.volume = 0.6f;
                }
                if (meteorSilentTime <= 0)
                {
                    if (!ObjMeteor1.isPlaying)
                    {
                        ObjMeteor1.Play();
                    }
                    if (!ObjMeteor3.isPlaying)
                    {
                        ObjMeteor3.Play();
                    }
                    if (ObjNight.volume > 0)
                    {
                        ObjNight.volume -= Time.deltaTime / 5;
                    }
                    if (ObjMeteor1.volume < 1)
                    {
                        ObjMeteor1.volume += Time.deltaTime / 3;
                    }

                }
                #endregion
                break;
            case MusicStage.END:
                #region END Lv6 Falling
                // Meteor3 fades twice as fast as Meteor1, so it drops below 0.28 first.
                ObjMeteor3.volume -= Time.deltaTime / 3;
                ObjMeteor1.volume -= Time.deltaTime / 6;
                MusicFadeOut(ObjNight, 0, 3, true);
                if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.FALL)
                {
                    // In the fall, the death cue waits for Meteor3 to drop below 0.28; from full
                    // that takes (1 - 0.28) x 3 = 2.16 seconds.
                    if (ObjMeteor3.volume < .28f && ObjDeathDemo.isPlaying == false)
                    {
                        ObjDeathDemo.Play();
                    }

                }
                if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.REVIVE && CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.DEATH)
                {
                    ObjDeathDemo.volume -= Time.deltaTime / 3;
                    // All burning layers are started in the same frame, so they stay in step. Only
                    // layer A is faded in here; the others start at their current volume and are
                    // raised by the marks below.
                    if (!BurningA1To4.isPlaying)
                    {
                        BurningA1To4.Play();
                    }
                    MusicFadeIn(BurningA1To4, 1, 4);

                    if (!BurningB1.isPlaying)
                        BurningB1.Play();
                    if (!BurningB2To4.isPlaying)
                        BurningB2To4.Play();
                    if (!BurningC1To2.isPlaying)
                        BurningC1To2.Play();
                    if (!BurningC3To4.isPlaying)
                        BurningC3To4.Play();
                    if (!BurningD2To4.isPlaying)
                        BurningD2To4.Play();
                    if (!BurningE1To2.isPlaying)
                        BurningE1To2.Play();
                    if (!BurningE3To4.isPlaying)
                        BurningE3To4.Play();
                    if (!BurningF4.isPlaying)
                        BurningF4.Play();

                    if (!BurningE5.isPlaying)
                        BurningE5.Play();
                }

                if (CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.DEATH && CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.REVIVE)
                {
                    // The else-if chain applies only the furthest mark player B has passed. Layers
                    // raised by an earlier branch keep the volume they reached.
                    if (playerTr[PlayerB].position.z > BurningMark3)
                    {
                        // At 1/8 per second each fade-in takes 8 seconds from 0 to 1.
                        MusicFadeIn(BurningF4, 1, 8);
                        MusicFadeIn(BurningE5, 1, 8);
                    }
                    else if (playerTr[PlayerB].position.z > BurningMark2)
                    {
                        MusicFadeIn(BurningC3To4, 1, 8);
                        MusicFadeIn(BurningE3To4, 1, 8);

                        MusicFadeOut(BurningC1To2, 0, 8, true);
                        MusicFadeOut(BurningE1To2, 0, 8, true);
                    }
                    else if (playerTr[PlayerB].position.z > BurningMark1)
                    {
                        MusicFadeIn(BurningB2To4, 1, 8);
                        MusicFadeIn(BurningD2To4, 1, 8);

                        MusicFadeOut(BurningB1, 0, 8, true);
                    }

                }

                // On death, a fadeSpeed of 0.5 means 2 volume units per second, so every burning
                // layer goes from 1 to 0 in half a second and is stopped.
                if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH && CharacterManager.gameStage != CharacterManager.STAGE.END)
                {
                    MusicFadeOut(BurningC1To2, 0, .5f, true);
                    MusicFadeOut(BurningE1To2, 0, .5f, true);
                    MusicFadeOut(BurningB1, 0, .5f, true);
                    MusicFadeOut(BurningA1To4, 0, .5f, true);
                    MusicFadeOut(BurningB2To4, 0, .5f, true);
                    MusicFadeOut(BurningC3To4, 0, .5f, true);
                    MusicFadeOut(BurningD2To4, 0, .5f, true);
                    MusicFadeOut(BurningE3To4, 0, .5f, true);
                    MusicFadeOut(BurningF4, 0, .5f, true);
                    MusicFadeOut(BurningE5, 0, .5f, true);

                    // BurningF4 stopping is the signal that the fade-out has ended. After
                    // waitendingtime runs out, the rebirth track and its choir start together so
                    // they stay aligned.
                    if (!BurningF4.isPlaying)
                    {
                        waitendingtime -= Time.deltaTime;
                        if (!ObjDeathandRebirth.isPlaying && !ObjDeathandRebirthChoir.isPlaying && waitendingtime < 0)
                        {
                            ObjDeathandRebirth.Play();
                            ObjDeathandRebirthChoir.Play();
                        }

                    }
                }
                else if (CharacterManager.gameStage == CharacterManager.STAGE.END)
                {
                    // The choir rises at 2 per second while below ChoirVolumeSet and falls at 1
                    // per second otherwise.
                    if (ObjDeathandRebirthChoir.volume < ChoirVolumeSet)
                    {
                        ObjDeathandRebirthChoir.volume += Time.deltaTime * 2;
                    }
                    else
                    {
                        ObjDeathandRebirthChoir.volume -= Time.deltaTime;
                    }
                    // In the MIRRORCROSS ending the choir is audible only while left or right
                    // input is held; every other ending keeps it at 0.8.
                    if (CharacterManager.endState == CharacterManager.EndState.MIRRORCROSS)
                    {
                        if (CharacterManager.InputRight() || CharacterManager.InputLeft())
                        {
                            ChoirVolumeSet = 0.8f;
                        }
                        else
                        {
                            ChoirVolumeSet = 0;
                        }
                    }
                    else
                    {
                        ChoirVolumeSet = 0.8f;
                    }
                    // Past 140 seconds into the rebirth track, the ending track and both pads
                    // start. Each is checked separately so a stopped one restarts.
                    if (ObjDeathandRebirth.isPlaying && ObjDeathandRebirth.time > 140)
                    {
                        if (!ObjDeathandRebirthEnding.isPlaying)
                        {
                            ObjDeathandRebirthEnding.Play();
                        }
                        if (!ObjDeathandRebirthEndingPad1.isPlaying)
                        {
                            ObjDeathandRebirthEndingPad1.Play();
                        }
                        if (!ObjDeathandRebirthEndingPad2.isPlaying)
                        {
                            ObjDeathandRebirthEndingPad2.Play();
                        }
                    }
                }

                #endregion



                break;
            case MusicStage.Credit:
                // Starts the credits song if it is not playing; no other source is faded in this
                // branch.
                if (!EndingSong.isPlaying)
                {
                    EndingSong.Play();
                }
                break;
        }

    }

    /// <summary>
    /// Lowers volume by deltaTime / fadeSpeed while it is above fadeVolume, so fadeSpeed is seconds
    /// per full unit. The step is not clamped and can undershoot the target by up to one frame's
    /// step. With Stop set, the source is stopped only once volume reaches 0, so a nonzero target
    /// never stops it.
    /// </summary>
    void MusicFadeOut(AudioSource FadeMusic, float fadeVolume, float fadeSpeed, bool Stop)
    {
        if (FadeMusic.volume > fadeVolume)
        {
            FadeMusic.volume -= Time.deltaTime / fadeSpeed;
        }
        if (Stop && FadeMusic.volume <= 0)
        {
            FadeMusic.Stop();
        }
    }

    /// <summary>
    /// Mirror of MusicFadeOut without stopping: raises volume by deltaTime / fadeSpeed while below
    /// fadeVolume. It never starts playback, so callers must Play the source themselves.
    /// </summary>
    void MusicFadeIn(AudioSource FadeMusic, float fadeVolume, float fadeSpeed)
    {
        if (FadeMusic.volume < fadeVolume)
        {
            FadeMusic.volume += Time.deltaTime / fadeSpeed;
        }
    }
}
