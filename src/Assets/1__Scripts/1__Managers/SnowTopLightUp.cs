/*
 * Lights up a pillar top once the parent AvalancheManager reports started. A coroutine first waits
 * that manager's downPillarDelay. It then raises the lit, crystal and back-light alphas each frame
 * while the dark sprite fades by the same amount, and pushes all values to the renderers.
 */
using UnityEngine;
using System.Collections;

public class SnowTopLightUp : MonoBehaviour {
    AvalancheManager managerScript;
    public SpriteRenderer crystalRdr, mainLitRdr, mainDarkRdr, backLightRdr, frontLightRdr;
    float crystalAlpha, mainLitAlpha=0, mainDarkAlpha=1, backLightAlpha;
    
	// Use this for initialization
	void Start () {
        managerScript = GetComponentInParent<AvalancheManager>();
        // This applies the initial alphas (lit 0, dark 1, crystal and lights 0), so the top starts
        // dark before the light-up.
        SetAlpha();
	}
    bool started;
	// Update is called once per frame
	void Update () {
	    // The local started flag makes sure the coroutine is launched only once, even though
	    // managerScript.started stays true.
	    if(managerScript.started && !started)
        {
            started = true;
            StartCoroutine("LightUp");
        }
	}

    IEnumerator LightUp()
    {
        yield return new WaitForSeconds(managerScript.downPillarDelay);
        // The loop ends on the back light, which approaches 1 more slowly than mainLitAlpha.
        while (backLightAlpha < 1)
        {
            Utility.Approach(ref mainLitAlpha, 1f, 0.25f);
            // The dark alpha is kept as the complement of the lit alpha so the two sprites
            // cross-fade.
            mainDarkAlpha = 1 - mainLitAlpha;
            crystalAlpha = mainLitAlpha;
            Utility.Approach(ref backLightAlpha, 1f, 0.2f);
            SetAlpha();
            yield return null;


        }
    }

    void SetAlpha()
    {
        Utility.SetAlpha(ref crystalRdr, crystalAlpha);
        Utility.SetAlpha(ref mainLitRdr, mainLitAlpha);
        Utility.SetAlpha(ref mainDarkRdr, mainDarkAlpha);
        Utility.SetAlpha(ref backLightRdr, backLightAlpha);
        // The front light always shows at 80% of the back light's alpha.
        Utility.SetAlpha(ref frontLightRdr, backLightAlpha*0.8f);
    }
}
