/*
 * Once start is set, melts a list of ice sprites one after another. It moves the object back along
 * z with a speed that rises to about 50, scales two particle systems' emission with that speed,
 * and drives each sprite material's "_AlphaPivot", "_AlphaWidth" and "_TintColor" alpha.
 * currentMeltingSpriteID moves on only after the current sprite's pivot is 0, its width is at the
 * minimum and its tint alpha is no longer positive. After the last sprite, finished is set and the
 * object destroys itself once both particle systems are empty.
 */
using UnityEngine;

/// <summary>
/// this class controls the ice melenting effect
/// </summary>
public class AvalancheBreakDown : MonoBehaviour
{
    /// <summary>
    /// Starts at 0 and grows by 10 per second while under 50.
    /// </summary>
    float sp;
    float totalHeight;
    int imageNum;
    int currentMeltingSpriteID;
    readonly float ALPHA_WIDTH_MIN = 0.01f;

    /// <summary>
    /// iceSpriteHeight is indexed with the same IDs, so it needs at least as many entries as
    /// iceSpriteTr.
    /// </summary>
    public Transform[] iceSpriteTr;
    Material[] iceSpriteMat;
    public float[] iceSpriteHeight;

    float[] alphaPivot;
    float[] alphaWidth;
    ParticleSystem myPar;
    ParticleSystem myChildPar;

    public bool start;
    public bool finished;
    bool emissionEnabled;
    float particleSpRatio = 0.1f;
    void Start()
    {
        imageNum = iceSpriteTr.Length;
        iceSpriteMat = new Material[imageNum];
        alphaPivot = new float[imageNum];
        alphaWidth = new float[imageNum];
        for (int i = 0; i < imageNum; i++)
        {
            // Renderer.material gives this renderer its own material instance, so shader values
            // set later change only this sprite.
            iceSpriteMat[i] = iceSpriteTr[i].GetComponent<SpriteRenderer>().material;
            totalHeight += iceSpriteHeight[i];
            alphaPivot[i] = 1;

            alphaWidth[i] = 0.1f;
        }

        myPar = GetComponent<ParticleSystem>();
        myChildPar = transform.Find("Smoke").GetComponent<ParticleSystem>();
        myPar.enableEmission = false;
        myChildPar.enableEmission = false;
    }

    void Update()
    {
        if (start)
        {
            if (!emissionEnabled)
            {
                myPar.enableEmission = true;
                myChildPar.enableEmission = true;
                emissionEnabled = true;
            }

            transform.Translate(-Vector3.forward * sp * Time.deltaTime);
            // For example, sp=50 gives 0.1 × 150 = 15 particles per second; with sp at 0 the rate
            // is still 10.
            myPar.emissionRate = particleSpRatio * (sp + 100f);
            myChildPar.emissionRate = particleSpRatio * (sp + 100f);
            if (sp < 50)
                sp += 10 * Time.deltaTime;

            // The rate is sp divided by that sprite's height, so at the same speed a taller sprite
            // melts more slowly.
            Utility.Approach(ref alphaPivot[currentMeltingSpriteID], 0, sp / iceSpriteHeight[currentMeltingSpriteID]);
            // The width starts shrinking only when the pivot is below 0.05, and at twenty times
            // the pivot's rate.
            if (alphaPivot[currentMeltingSpriteID] < 0.05f)
            {
                Utility.Approach(ref alphaWidth[currentMeltingSpriteID], ALPHA_WIDTH_MIN, 20 * sp / iceSpriteHeight[currentMeltingSpriteID]);
            }
            // The tint fade begins only when both values equal their end values exactly.
            if (alphaPivot[currentMeltingSpriteID] == 0 && alphaWidth[currentMeltingSpriteID] == ALPHA_WIDTH_MIN)
            {
                if (iceSpriteMat[currentMeltingSpriteID].GetColor("_TintColor").a > 0)
                {
                    iceSpriteMat[currentMeltingSpriteID].SetColor("_TintColor", new Color(1, 1, 1, iceSpriteMat[currentMeltingSpriteID].GetColor("_TintColor").a - 1 * Time.deltaTime));
                }
                else
                {
                    // Writes the finished sprite's final clamped values before the index moves;
                    // from then on the refresh at the end of Update works on the next sprite.
                    SpriteMaskRefresh();
                    if (currentMeltingSpriteID < imageNum - 1)
                        currentMeltingSpriteID++;
                    else
                    { 
						// The index stays on the last sprite, so later refreshes keep writing to
						// it.
						start = false;
                        myPar.enableEmission = false;
                        myChildPar.enableEmission = false;
                        finished = true;
                    }


                }
            }
        }

        if(finished)
        {
            if(myPar.particleCount==0 && myChildPar.particleCount == 0)
            {
                Destroy(gameObject);
            }
        }
        // Runs every frame, even before start, so the current sprite's shader values always match
        // the clamped fields.
        SpriteMaskRefresh();
    }
    /// <summary>
    /// Clamps the current sprite's pivot to 0..1 and its width to 0.01..1, then writes both to its
    /// material.
    /// </summary>
    void SpriteMaskRefresh()
    {
        //refreshSprite
        Utility.LimitValue(ref alphaPivot[currentMeltingSpriteID], 0, 1);
        Utility.LimitValue(ref alphaWidth[currentMeltingSpriteID], ALPHA_WIDTH_MIN, 1);

        iceSpriteMat[currentMeltingSpriteID].SetFloat("_AlphaPivot", alphaPivot[currentMeltingSpriteID]);
        iceSpriteMat[currentMeltingSpriteID].SetFloat("_AlphaWidth", alphaWidth[currentMeltingSpriteID]);
    }
}
