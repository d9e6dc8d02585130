/*
 * Drives a star marker through four brightness states: hidden, pulsing dark, brightening and full.
 * Start links the star to nearby tagged stars that lie further along z. After that, each frame
 * that passes a staggered on-screen check runs StateManager to advance the state. A star charges
 * when a player comes near. After a delay it plays a sound chosen by its role and depth, wakes its
 * linked stars into DARK and fades up. Once full, it keeps sending energy flows to its linked
 * stars. Stars share the static CharacterManager.isInLight flag, and only the star that set it
 * clears it.
 */
using UnityEngine;

public class LightStar : MonoBehaviour
{
  /// <summary>
  /// Frames between on-screen checks. Because Update resets to this value and counts down to zero,
  /// a check runs every 21st frame.
  /// </summary>
  private const int REFRESH_RAME_COUNT = 20;

  public enum STATE
  {
    NONE,
    DARK,
    TO_FULL,
    FULL
  }

  public static bool Level2Unlocked = false;

  private Transform myTr;
  private int star = 0;

  public STATE myState;
  public Transform aTr;
  public Transform bTr;
  public Transform linePrefab;

  public bool isTop;
  private bool hasEmittedEnergy;
  private bool fullIsSetUp = false;
  public bool isBottom = false;
  private IntentionTarget myIntentionScript;

  private Transform Lv2Mark1;
  private Transform Lv2Mark2;
  private Transform Lv2Mark4;

  /// <summary>
  /// Indexed by star (0), lightFront (1) and lightBack (2); alpha, darkAlpha, fullAlpha and
  /// originColor use the same indexing.
  /// </summary>
  private SpriteRenderer[] spriteRdr = new SpriteRenderer[3];
  private float[] alpha = new float[3];
  /// <summary>
  /// Only the star entry is rewritten each DARK frame. The two light entries stay 0, so the halos
  /// stay hidden while the star is dark.
  /// </summary>
  private float[] darkAlpha = new float[3];
  /// <summary>
  /// darkAlpha[star] = 0.5 + 0.3·sin(5t), so the dark star pulses between 0.2 and 0.8 alpha.
  /// </summary>
  private float darkAlphaSet = 0.5f;
  private float darkAlphaA = 0.30f;
  private float darkAlphaW = 5.0f;

  private float[] fullAlpha = new float[]{1.0f, 0.9f, 1.0f};
  private Color[] originColor = new Color[3];
  private float alphaAddSpeed = 1.0f;
  private int lightFront = 1;
  private int lightBack = 2;
  /// <summary>
  /// XZ distance at which a player charges a DARK star. Start raises it to chargeRangeBottom for
  /// bottom stars.
  /// </summary>
  private float chargeRange = 10f;
  private float chargeRangeBottom = 30f;

  /// <summary>
  /// Size passed to the on-screen test. It is at least 40×scale, and Start raises it to the
  /// distance of the farthest linked star.
  /// </summary>
  private float activationRange;
  private bool intentionIsSet = false;

  // Emit Lasers connecting to other light Stars

  public Transform[] nextStarsTr = new Transform[0];
  private float connectionRange = 40f;
  private float energyRange = 40f;
  private float randomDepthRange = 10f;
  private float delayBrightenTime = 1f;
  private float delayBottomTime = 2.5f;
  /// <summary>
  /// How far player b must get past a NONE star in z before the star turns DARK on its own.
  /// </summary>
  private float AUTO_LIGHT_HEIGH = 250f;

  private float particleCut = 3f;

  private bool PlayLaserSound = false;
  /// <summary>
  /// Counts down only after PlayLaserSound is set and is never reset, so the laser sound plays at
  /// most once.
  /// </summary>
  private float DelayLaserSoundtime = .1f;


  // Emit Energy Flowing to other Star

  private float emitTimeAddMod = 0.5f;
  private float emitTimeMin = 3f;
  /// <summary>
  /// Starts at 0, so the first FullEngine call emits at once.
  /// </summary>
  private float emitTimer;

  // Check If on Screen
  private int refreshFrameCount;
  private bool isWithin;

  // Check Char In Light
  private float aDist;
  private float bDist;

  private float upSpeedingZOffSet = 0f;
  private float upSpModSet = 2f;

  private float addEnergyFlowTimer;
  private float addEnergyTime = 1.5f;
  private bool isInMyLight;


  void Start()
  {

    if (isBottom)
    {
      // Bottom stars wait 2.5 s instead of 1 s before brightening, and charge from 30 units
      // instead of 10.
      delayBrightenTime = delayBottomTime;
      chargeRange = chargeRangeBottom;
    }

    aTr = Utility.GetATr();
    bTr = Utility.GetBTr();
    myTr = transform;
    addEnergyFlowTimer = addEnergyTime;

    // Rebuilt from scratch here, so any links set in the inspector are discarded.
    nextStarsTr = new Transform[0];
    myIntentionScript = GetComponent<IntentionTarget>();
    myIntentionScript.enabled = false;

    // Links each other DarkAreaLight that is close in 2D, higher in z and not a bottom star. Every
    // tagged object must carry a LightStar, because its isBottom is read. The limit is 40 times
    // the sum of both x scales, e.g. 80 for two unit-scale stars.
    GameObject[] lights = GameObject.FindGameObjectsWithTag("DarkAreaLight");
    for (int i = 0; i < lights.Length; i++)
    {
      if (lights[i].transform != myTr)
      {
        if (Utility.Distance2D(myTr.position, lights[i].transform.position) < connectionRange * lights[i].transform.localScale.x + connectionRange * myTr.localScale.x)
        {
          if (lights[i].transform.position.z > myTr.position.z && !lights[i].GetComponent<LightStar>().isBottom)
          {
            Transform[] oldStars = nextStarsTr;
            nextStarsTr = new Transform[oldStars.Length + 1];
            for (int j = 0; j < oldStars.Length; j++)
            {
              nextStarsTr[j] = oldStars[j];
            }
            nextStarsTr[nextStarsTr.Length - 1] = lights[i].transform;
          }
        }
      }
    }

    // Middle stars get a random y between -10 and 10.
    if (!isTop && !isBottom)
    {
      myTr.position = new Vector3(myTr.position.x, Random.Range(-randomDepthRange, randomDepthRange), myTr.position.z);
    }

    spriteRdr[star] = myTr.Find("StarSprite").GetComponent<SpriteRenderer>();
    spriteRdr[lightFront] = myTr.Find("Light_Front").GetComponent<SpriteRenderer>();
    spriteRdr[lightBack] = myTr.Find("Light_Back").GetComponent<SpriteRenderer>();
    originColor[star] = spriteRdr[star].color;
    originColor[lightFront] = Color.white;
    originColor[lightBack] = Color.white;

    // These three marks split the z axis into bands that decide which sound a middle star plays
    // when it fills.
    Lv2Mark1 = GameObject.Find("Lv2SoundMark1").transform;
    Lv2Mark2 = GameObject.Find("Lv2SoundMark2").transform;
    Lv2Mark4 = GameObject.Find("Lv2SoundMark4").transform;

    // The random start (0 to 19) staggers the screen checks of different stars across frames.
    refreshFrameCount = Random.Range(0, REFRESH_RAME_COUNT);

    activationRange = energyRange * myTr.localScale.x;

    for (int i = 0; i < nextStarsTr.Length; i++)
    {
      if (activationRange < Vector3.Distance(nextStarsTr[i].position, myTr.position))
      {
        activationRange = Vector3.Distance(nextStarsTr[i].position, myTr.position);
      }
    }

  }



  void Update()
  {
    // isWithin starts false, so StateManager does not run until the first check finds the star on
    // screen. Between checks the last result is reused.
    if (refreshFrameCount > 0)
    {
      refreshFrameCount -= 1;
    }
    else
    {
      refreshFrameCount = REFRESH_RAME_COUNT;
      if (Utility.RectWithinScreen(myTr.position, activationRange, activationRange, 1.2f))
      {
        isWithin = true;
      }
      else
      {
        isWithin = false;
      }
    }

    if (isWithin)
    {
      StateManager();

    }
  }

  private void StateManager()
  {
    switch (myState)
    {
      case STATE.NONE:

        // With all targets at zero, LerpAlphaSingle drops any higher alpha to 0 in one frame.
        LerAlphaAll(new float[3]);
        // Player b far enough ahead in z wakes a non-bottom star. Bottom stars stay NONE until set
        // from outside.
        if (bTr.position.z > myTr.position.z + AUTO_LIGHT_HEIGH && !isBottom)
        {
          myState = STATE.DARK;
        }
        break;

      case STATE.DARK:
        // The intention indicator is enabled once, on the first DARK frame, and TO_FULL turns it
        // off again.
        if (!intentionIsSet)
        {
          intentionIsSet = true;
          myIntentionScript.enabled = true;
        }

        LerAlphaAll(darkAlpha);
        // Updated after the lerp, so each frame fades toward the previous frame's pulse value.
        darkAlpha[star] = darkAlphaSet + darkAlphaA * Mathf.Sin(Time.time * darkAlphaW);

        aDist = Vector2.Distance(new Vector2(aTr.position.x, aTr.position.z), new Vector2(myTr.position.x, myTr.position.z));
        bDist = Vector2.Distance(new Vector2(bTr.position.x, bTr.position.z), new Vector2(myTr.position.x, myTr.position.z));

        // Player a counts only when two-player mode is off. The nearer counted player sends the
        // charge flow, with ties going to a, and the star leaves DARK at once.
        if ((aDist < chargeRange && !CharacterManager.twoPlayerMod) || bDist < chargeRange)
        {
          if (aDist <= bDist && !CharacterManager.twoPlayerMod)
          {
            EmitEnergyFlow.Emit(aTr, myTr, 135f, 15, 1f, 1f);
          }
          else
          {
            EmitEnergyFlow.Emit(bTr, myTr, 135f, 15, 1f, 1f);
          }
          myState = STATE.TO_FULL;
        }

        AddEnergy();
        break;

      case STATE.TO_FULL:
        if (myIntentionScript.enabled)
        {
          myIntentionScript.enabled = false;
        }

        // Keeps the dark look while the brighten delay counts down. The delay field itself is used
        // up, so the wait happens only once.
        if (delayBrightenTime > 0)
        {
          LerAlphaAll(darkAlpha);
          delayBrightenTime -= Time.deltaTime;
        }

        else
        {
          // One-time setup, run on the first frame after the delay.
          if (!fullIsSetUp)
          {
            if (isBottom)
            {
              CameraManager.ZoomOut(10f);
            }

            if (isBottom)
            {
              NewSoundManager.instance.PlayLv2GatingSounds(0.5f);
            }
            else if (isTop)
            {
              NewSoundManager.instance.PlayLv3GatingSounds(0.5f);
            }
            else
            {
              // Middle stars pick a sound by z band: below Mark1, below Mark2, below Mark4, or
              // beyond. Each test runs only if the earlier ones failed.
              if (transform.position.z < Lv2Mark1.position.z)
              {
                NewSoundManager.instance.PlayLv2SoundsPart1(transform.position.z);
              }
              else if (transform.position.z < Lv2Mark2.position.z)
              {
                NewSoundManager.instance.PlayLv2SeriesSound(GetComponent<AudioSource>());
              }
              else if (transform.position.z < Lv2Mark4.position.z)
              {
                NewSoundManager.instance.PlayLv2SoundsPart2(transform.position.z);
              }
              else
              {
                NewSoundManager.instance.PlayLv2SeriesSound(GetComponent<AudioSource>());
              }
            }

            // Stars strictly between Mark1 and Mark2 skip the laser sound; all others queue it.
            if (transform.position.z < Lv2Mark2.position.z && transform.position.z > Lv2Mark1.position.z)
            { ;}
            else
            {
              PlayLaserSound = true;
            }

            Level2Unlocked = true;

            // Wakes linked stars that are still in NONE. Stars already DARK or further along are
            // left alone, and bottom stars are never woken this way.
            for (int i = 0; i < nextStarsTr.Length; i++)
            {
              LightStar ls = nextStarsTr[i].GetComponent<LightStar>();

              if (ls.myState == STATE.NONE && !ls.isBottom)
              {
                ls.myState = STATE.DARK;
              }
            }

            fullIsSetUp = true;
          }

          // The laser sound fires 0.1 s after setup and is given the number of linked stars.
          if (PlayLaserSound && DelayLaserSoundtime > 0)
          {
            DelayLaserSoundtime -= Time.deltaTime;
          }
          if (DelayLaserSoundtime <= 0 && PlayLaserSound)
          {
            NewSoundManager.instance.PlayLaserSounds(nextStarsTr.Length);
            PlayLaserSound = false;
          }

          // Lerp Alpha 
          LerAlphaAll(fullAlpha);
          // Exact equality works because LerpAlphaSingle snaps to the target once alpha meets or
          // passes it. E.g. front light at 0.89 with a step of 0.017 goes to 0.907, and the next
          // frame snaps it to 0.9.
          if (alpha[star] == fullAlpha[star] &&
              alpha[lightFront] == fullAlpha[lightFront] &&
              alpha[lightBack] == fullAlpha[lightBack])
          {
            myState = STATE.FULL;
          }

          // Full behaviour already runs while the star fades in.
          FullEngine();
        }
        break;

      case STATE.FULL:
        FullEngine();
        break;
    }
  }

  private void FullEngine()
  {
    LoopEmitEnergy();
    UpSpeedFaster();
    AddEnergy();
  }

  /// <summary>
  /// Sends one flow to every linked star, then waits 0.5 s per link plus 3 s. E.g. two links give 4
  /// s between bursts.
  /// </summary>
  private void LoopEmitEnergy()
  {

    if (emitTimer <= 0)
    {
      for (int i = 0; i < nextStarsTr.Length; i++)
      {
        EmitEnergyFlow.Emit(myTr, nextStarsTr[i], 0f, 1, 1f, 1f);
      }
      ResetEmitTime();
    }
    else
    {
      emitTimer -= Time.deltaTime;
    }

  }

  private void ResetEmitTime()
  {
    emitTimer = emitTimeAddMod * nextStarsTr.Length + emitTimeMin;
  }

  /// <summary>
  /// When both players are below this star in z, sets the up-speed modifier to 2. It only does so
  /// while the current value is at most 2, so a larger value is never lowered.
  /// </summary>
  private void UpSpeedFaster()
  {
    if (aTr.position.z < myTr.position.z - upSpeedingZOffSet)
    {
      if (bTr.position.z < myTr.position.z - upSpeedingZOffSet)
      {
        if (SlowModManager.upSpModSet <= upSpModSet)
        {
          SlowModManager.SetUpSpMod(upSpModSet);
        }
      }
    }
  }

  private void LerAlphaAll(float[] target)
  {
    LerpAlphaSingle(star, target[star]);
    LerpAlphaSingle(lightFront, target[lightFront]);
    LerpAlphaSingle(lightBack, target[lightBack]);
  }

  /// <summary>
  /// Alpha rises by alphaAddSpeed per second until it meets or passes the target, then snaps to it.
  /// A lower target is applied in one frame, so only upward fades are gradual.
  /// </summary>
  private void LerpAlphaSingle(int i, float target)
  {
    if (alpha[i] < target)
    {
      alpha[i] += alphaAddSpeed * Time.deltaTime;
    }
    else
    {
      alpha[i] = target;
    }
    spriteRdr[i].color = new Color(originColor[i].r, originColor[i].g, originColor[i].b, alpha[i]);
  }

  /// <summary>
  /// Claims CharacterManager.isInLight only if no one holds it, and clears it only if this star set
  /// it. FULL needs a player in range; DARK also needs both players below the star in z. TO_FULL
  /// never qualifies, so a star holding the flag releases it while brightening.
  /// </summary>
  private void AddEnergy()
  {
    if (
      (myState == STATE.FULL && CharInLight()) || (myState == STATE.DARK && bTr.position.z < myTr.position.z && aTr.position.z < myTr.position.z && CharInLight())
    )
    {
      if (!CharacterManager.isInLight)
      {
        isInMyLight = true;
        CharacterManager.isInLight = true;
      }
    }
    else
    {
      if (isInMyLight)
      {
        isInMyLight = false;
        CharacterManager.isInLight = false;
      }
    }

  }


  /// <summary>
  /// True when either player is within 40×scale of the star in the XZ plane.
  /// </summary>
  private bool CharInLight()
  {
    if (Vector2.Distance(new Vector2(aTr.position.x, aTr.position.z), new Vector2(myTr.position.x, myTr.position.z)) < energyRange * myTr.localScale.x
        || Vector2.Distance(new Vector2(bTr.position.x, bTr.position.z), new Vector2(myTr.position.x, myTr.position.z)) < energyRange * myTr.localScale.x)
    {
      return true;
    }
    else
    {
      return false;
    }

  }


  private void EnergyRefill()
  {

    if (myState == STATE.FULL && addEnergyFlowTimer <= 0)
    {
      if (Random.Range(0.0f, 1.0f) < 0.5f)
      {
        EmitEnergyFlow.Emit(myTr, aTr, 45, 3, 1f, 1f);
      }
      else
      {
        EmitEnergyFlow.Emit(myTr, bTr, 45, 3, 1f, 1f);
      }
      addEnergyFlowTimer = addEnergyTime * Random.Range(0.9f, 1.1f);
    }
    else if (addEnergyFlowTimer > 0)
    {
      addEnergyFlowTimer -= Time.deltaTime;
    }

  }




}
