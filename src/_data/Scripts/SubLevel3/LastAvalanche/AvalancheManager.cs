/*
 * When started is set, runs a one-time timed sequence. After avalancheDelay it starts the child
 * AvalancheBreakDown and every child AvalancheIceFall; after downPillarDelay and then
 * upPillarDelay it sets the two pillar beams to DARK. Finally it raises the halo alpha to 0.5 over
 * several frames.
 */
using UnityEngine;
using System.Collections;

public class AvalancheManager : MonoBehaviour
{
    public bool started;
    AvalancheBreakDown myAvalancheScript;
    AvalancheIceFall[] iceFallScripts;
    [SerializeField]
    SpriteRenderer haloRdr;
    float haloAlpha = 0;
    public EndPillarLineBeamState downPillarScript;
    public EndPillarLineBeamState upPillarScript;
    public float avalancheDelay;
    public float downPillarDelay;
    public float upPillarDelay = 3;
    bool done;

    void Awake()
    {
    }

    void Start()
    {
        myAvalancheScript = GetComponentInChildren<AvalancheBreakDown>();
        iceFallScripts = GetComponentsInChildren<AvalancheIceFall>();
        if (haloRdr!=null) Utility.SetAlpha(ref haloRdr, haloAlpha);
    }

    void Update()
    {
        // done makes sure the coroutine is started only once.
        if (started && !done)
        {
            StartCoroutine("AvalancheSequence");
            done = true;
        }
    }

    IEnumerator AvalancheSequence()
    {
        yield return new WaitForSeconds(avalancheDelay);
        // Needs a child AvalancheBreakDown, found in Start.
        myAvalancheScript.start = true;
        for (int i = 0; i < iceFallScripts.Length; i++)
            iceFallScripts[i].start = true;

        // The waits add up: avalancheDelay 2, downPillarDelay 1 and upPillarDelay 3 dim the down
        // pillar at 3 s and the up pillar at 6 s.
        yield return new WaitForSeconds(downPillarDelay);
        if (downPillarScript != null)
        {
            downPillarScript.myState = EndPillarLineBeamState.STATE.DARK;
        }

        yield return new WaitForSeconds(upPillarDelay);
        if (upPillarScript != null)
        {
            upPillarScript.myState = EndPillarLineBeamState.STATE.DARK;
        }
        // Steps the halo once per frame; a missing haloRdr skips the fade.
        while (haloAlpha < 0.5f && haloRdr != null)
        {
            Utility.Approach(ref haloAlpha, 0.5f, 0.2f);
            Utility.SetAlpha(ref haloRdr, haloAlpha);
            yield return null;
        }
    }
}
