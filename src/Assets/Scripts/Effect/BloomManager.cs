/*
 * Drives the Bloom image effect from the game's stage. On each frame Update picks a target
 * threshold and intensity for the current CharacterManager stage. It then eases the Bloom's live
 * values toward those targets with a Lerp over unscaled delta time. Changes are therefore gradual
 * and keep moving even when the time scale is zero.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomManager : MonoBehaviour
    {
        /// <summary>
        /// Needs a Bloom component on the same GameObject; it is fetched in Awake, so it is ready
        /// before the first Update.
        /// </summary>
        Bloom bloomScript;
        float thresholdSet;
        float intensitySet;
        const float LERP_SPEED = 1f;
        float lv3BloomTime = 3.5f;

        float threshold//門檻
        {
            get { return bloomScript.bloomThreshold; }
            set { bloomScript.bloomThreshold = value; }
        }

        float intensity//亮度
        {
            get { return bloomScript.bloomIntensity; }
            set { bloomScript.bloomIntensity = value; }
        }

        void Awake()
        {
            bloomScript = GetComponent<Bloom>();
        }

        void Update()
        {
            switch (CharacterManager.gameStage)
            {
                case CharacterManager.STAGE.PRE://Lv0
                case CharacterManager.STAGE.ATTEMPT:
                case CharacterManager.STAGE.I://Lv1
                    thresholdSet = 0.5f;
                    intensitySet = 0.5f;
                    break;
                case CharacterManager.STAGE.II://Lv2
                    thresholdSet = 0.5f;
                    intensitySet = 0.5f;
                    break;
                case CharacterManager.STAGE.III://Lv3
                    thresholdSet = 0.5f;
                    const float TO_INTENSITY = 0.5f;
                    const float SPEED = 0.1f;
                    // Level 3 opens with a 3.5-second burst at intensity 1, then lowers the target
                    // by 0.1 per second down to 0.5, which takes about 5 seconds; lv3BloomTime is
                    // never reset, so the burst happens once per component.
                    if (lv3BloomTime > 0)
                    {
                        intensitySet = 1;
                        lv3BloomTime -= Time.deltaTime;
                    }
                    else
                    {
                        if (intensitySet > TO_INTENSITY) intensitySet -= Time.deltaTime * SPEED;
                        else intensitySet = TO_INTENSITY;
                    }
                    break;
                case CharacterManager.STAGE.IV://Lv4
                    thresholdSet = 0.5f;
                    intensitySet = 1f;
                    break;
                case CharacterManager.STAGE.V://Lv5
                    thresholdSet = 0.5f;
                    intensitySet = 0.1f;
                    break;
                case CharacterManager.STAGE.VI://Lv6
                    // REVIVE and DEATH both drop the threshold to 0.2 so more of the image blooms,
                    // while every other level-6 phase uses a dim intensity of 0.1.
                    if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.REVIVE)
                    {
                        thresholdSet = 0.2f;
                        intensitySet = 0.4f;
                    }
                    else if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH)
                    {
                        thresholdSet = 0.2f;
                        intensitySet = 0.4f;
                    }
                    else
                    {
                        thresholdSet = 0.5f;
                        intensitySet = 0.1f;
                    }
                    break;
                case CharacterManager.STAGE.END:
                    thresholdSet = 0.5f;
                    intensitySet = 1f;
                    break;
            }
            // At 60 fps the Lerp factor is about 1/60, so each frame closes roughly 1.7% of the
            // remaining gap and the values approach their targets gradually rather than landing on
            // them at once.
            threshold = Mathf.Lerp(threshold, thresholdSet, LERP_SPEED * Time.unscaledDeltaTime);
            intensity = Mathf.Lerp(intensity, intensitySet, LERP_SPEED * Time.unscaledDeltaTime);
        }
    }
}
