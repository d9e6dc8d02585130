/*
 * Pushes two transforms sideways along x during a timed gust. The static StartBlowing only raises
 * a flag, and the next Update of an instance turns it into a Blow coroutine. Blow spawns wind
 * trails, waits one second, picks a direction from SnowLevelManager.windDirectionY and then, for
 * the given time, accelerates both transforms each frame from held input. Each frame the speeds
 * are clamped, applied to the positions and passed to Utility.Approach toward zero. After the
 * gust, the transforms keep moving until both speeds are zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindGenerator : MonoBehaviour
{
    // WindSheild
    const float windShelidAlphaMax = 0.5f;

    // steering
    const int a = 0;
    /// <summary>
    /// a (0) and b (1) index the per-transform arrays: entry a moves aTr and entry b moves bTr.
    /// </summary>
    const int b = 1;
    /// <summary>
    /// Holding against the wind multiplies that frame's acceleration by 0, which cancels it.
    /// Holding with the wind multiplies it by complianceMod, 1.5.
    /// </summary>
    const float resistMod = 0;
    const float complianceMod = 1.5f;

    // public objects (children/dependencies)
    public Transform windTrailPrefab;

    // hidden objects
    Transform aTr, bTr;

    [SerializeField]
    Transform windSheildTr;
    SpriteRenderer windSheildSpriteRdr;
    float windSheildAlpha;
    /// <summary>
    /// Target shield alpha set by the steering input: windShelidAlphaMax or 1 while pushing against
    /// the wind, 0 otherwise.
    /// </summary>
    float _windSheildAlphaSet;

    /// <summary>
    /// Static so the static StartBlowing can request a gust without an instance. Update clears it
    /// as it starts the coroutine, so the first instance to update takes each request.
    /// </summary>
    static bool startBlowing = false;
    static float blowingTime;
    bool blowingRight = true;


    /// <summary>
    /// Speed caps per index: aTr stays within ±50 and bTr within ±80 units per second.
    /// </summary>
    float[] SP_LIMITE = { 50f, 80f };



    void Start()
    {
        aTr = Utility.GetATr();
        bTr = Utility.GetBTr();

        // Parented to aTr so the shield stays on that transform while the gust moves it.
        windSheildTr.parent = aTr;
        windSheildTr.position = aTr.position;
        windSheildSpriteRdr = windSheildTr.GetComponentInChildren<SpriteRenderer>();
    }

    void Update()
    {
        if (startBlowing)
        {
            startBlowing = false;
            StartCoroutine(Blow(blowingTime));
        }
    }

    /// <summary>
    /// A second call before any Update only overwrites blowingTime, so one gust runs with the
    /// latest duration. A call while a gust is running starts a second Blow alongside it.
    /// </summary>
    public static void StartBlowing(float t = 1f)
    {
        blowingTime = t;
        startBlowing = true;
    }

    IEnumerator Blow(float t = 1f)
    {
        // Speeds start at zero for each gust, and bTr's entry accelerates twice as fast as aTr's.
        float[] ac = { 100f, 200f }; // acceleration
        float[] sp = new float[2]; // speed


        GenerateWindTrails(2f);

        // Trails spawn for two seconds from here, so movement begins one second into the trail
        // burst.
        yield return new WaitForSeconds (1);
        // Set Wind Direction
        if (SnowLevelManager.windDirectionY < 0)
        {
            // A negative windDirectionY means the wind blows toward +x.
            blowingRight = true;
            windSheildTr.localEulerAngles = new Vector3(90, 180, 0);
        }
        else
        {
            blowingRight = false;
            windSheildTr.localEulerAngles = new Vector3(90, 0, 0);
        }

        // At 60 fps with nothing held, sp[a] gains about 100 × 0.0167 ≈ 1.67 per frame before
        // clamping and decay. Holding with the wind makes that 2.5; holding against it makes it 0.
        while (t > 0)
        {
            t -= Time.deltaTime;

            if (blowingRight)
            {
                // follow
                if (aTr.position.x > bTr.position.x)
                {
                    // bTr accelerates only while it trails aTr in the wind direction; once it
                    // passes aTr it just coasts. With one player it always gets full acceleration,
                    // while in two-player mode the second player's input scales it the same way as
                    // aTr's.
                    if (!CharacterManager.twoPlayerMod)
                    {
                        sp[b] += Time.deltaTime * ac[b];
                    }
                    else if (CharacterManager.InputLeft2P())
                    {
                        sp[b] += Time.deltaTime * ac[b] * resistMod;
                    }
                    else if (CharacterManager.InputRight2P())
                    {
                        sp[b] += Time.deltaTime * ac[b] * complianceMod;
                    }
                    else
                    {
                        sp[b] += Time.deltaTime * ac[b];
                    }
                }

                // steering
                if (CharacterManager.InputLeft())
                {
                    sp[a] += Time.deltaTime * ac[a] * resistMod;
                    _windSheildAlphaSet = windShelidAlphaMax;
                }
                else
                {
                    _windSheildAlphaSet = 0;
                    if (CharacterManager.InputRight())
                    {
                        sp[a] += Time.deltaTime * ac[a] * complianceMod;
                    }
                    else
                    {
                        sp[a] += Time.deltaTime * ac[a];
                    }
                }
            }
            // blowingRight stays fixed for the whole gust, so only one of the two blocks runs each
            // frame. This block mirrors the one above with signs and inputs reversed.
            if (!blowingRight)
            {
                // follow
                if (aTr.position.x < bTr.position.x)
                {
                    if (!CharacterManager.twoPlayerMod)
                    {
                        sp[b] -= Time.deltaTime * ac[b];
                    }
                    else if (CharacterManager.InputRight2P())
                    {
                        sp[b] -= Time.deltaTime * ac[b] * resistMod;
                    }
                    else if (CharacterManager.InputLeft2P())
                    {
                        sp[b] -= Time.deltaTime * ac[b] * complianceMod;
                    }
                    else
                    {
                        sp[b] -= Time.deltaTime * ac[b];
                    }
                }

                // steering
                if (CharacterManager.InputRight())
                {
                    sp[a] -= Time.deltaTime * ac[a] * resistMod;
                    _windSheildAlphaSet = 1f;
                }
                else
                {
                    _windSheildAlphaSet = 0;
                    if (CharacterManager.InputLeft())
                    {
                        sp[a] -= Time.deltaTime * ac[a] * complianceMod;
                    }
                    else
                    {
                        sp[a] -= Time.deltaTime * ac[a];
                    }
                }
            }
            // Clamping before the move keeps one long frame from pushing a transform past its cap.
            Utility.LimitValue(ref sp[a], -SP_LIMITE[a], SP_LIMITE[a]);
            Utility.LimitValue(ref sp[b], -SP_LIMITE[b], SP_LIMITE[b]);

            aTr.position += Vector3.right * sp[a] * Time.deltaTime;
            bTr.position += Vector3.right * sp[b] * Time.deltaTime;
            // Decay comes after the move, so this frame's full speed is applied and only the
            // reduced value carries into the next frame.
            Utility.Approach(ref sp[a], 0, 30);
            Utility.Approach(ref sp[b], 0, 30);

            yield return null;
        }

        // In the coasting phase no input is read, and the loop ends only when both speeds are
        // exactly zero.
        _windSheildAlphaSet = 0;
        while (sp[a] != 0 || sp[b] != 0)
        {
            aTr.position += Vector3.right * sp[a] * Time.deltaTime;
            bTr.position += Vector3.right * sp[b] * Time.deltaTime;
            Utility.Approach(ref sp[a], 0, 30);
            Utility.Approach(ref sp[b], 0, 30);

            yield return null;
        }
    }

    /// <summary>
    /// Both generators run at once, so each transform gets its own burst of trails for t seconds.
    /// </summary>
    public void GenerateWindTrails(float t = 1.5f)
    {
        StartCoroutine(GenA(t));
        StartCoroutine(GenB(t));
    }

    IEnumerator GenA(float t)
    {
        while (t > 0)
        {
            float waitTime = Random.Range(0f, 0.2f);
            // The wait is charged before the spawn, so the pass that uses up the budget still
            // spawns a trail. With t = 2 and waits averaging 0.1 s, about 20 trails appear per
            // transform.
            t -= waitTime;
            Transform n = Instantiate(windTrailPrefab, aTr.position, Quaternion.identity) as Transform;
            // Parented so each trail travels with the transform as it is pushed.
            n.parent = aTr;
            yield return new WaitForSeconds(waitTime);
        }
    }

    IEnumerator GenB(float t)
    {
        while (t > 0)
        {
            float waitTime = Random.Range(0f, 0.2f);
            t -= waitTime;
            Transform n = Instantiate(windTrailPrefab, bTr.position, Quaternion.identity) as Transform;
            n.parent = bTr;
            yield return new WaitForSeconds(waitTime);
        }
    }
}
