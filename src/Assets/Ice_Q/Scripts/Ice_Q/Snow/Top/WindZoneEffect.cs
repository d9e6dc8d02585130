/*
 * Fades every particle, sprite and mesh renderer under this object once the blizzard ends. Start
 * caches each renderer's original tint or color, and SetAlpha writes those originals back with
 * alpha multiplied by alphaMod, so the fade never compounds. When the fade begins, the child
 * RotatingXYZ components are disabled. alphaMod then falls by 0.1 per second, and the object is
 * destroyed once it reaches 0, about ten seconds later.
 */
using UnityEngine;

public class WindZoneEffect : MonoBehaviour
{
    ParticleSystem[] myPars;
    SpriteRenderer[] mySpriteRdrs;
    MeshRenderer[] myMeshRdrs;

    Color[] parColor;
    Color[] spriteColor;
    Color[] meshColor;

    /// <summary>
    /// It is public, so setting it true starts the fade even before the blizzard ends.
    /// </summary>
    public bool fade;
    float alphaMod = 1f;

	// Use this for initialization
	void Start ()
    {
        myPars = GetComponentsInChildren<ParticleSystem>();

        parColor = new Color[myPars.Length];

        for (int i = 0; i < myPars.Length; i++)
        {
            parColor[i] = myPars[i].GetComponent<Renderer>().material.GetColor("_TintColor");
        }


        mySpriteRdrs = GetComponentsInChildren<SpriteRenderer>();

        spriteColor = new Color[mySpriteRdrs.Length];

        for (int i = 0; i < mySpriteRdrs.Length; i++)
        {
            spriteColor[i] = mySpriteRdrs[i].color;
        }



        myMeshRdrs = GetComponentsInChildren<MeshRenderer>();

        meshColor = new Color[myMeshRdrs.Length];

        for (var i = 0; i < myMeshRdrs.Length; i++)
        {
            meshColor[i] = myMeshRdrs[i].material.GetColor("_TintColor");
        }

        // With alphaMod at 1, this writes the cached colors back unchanged.
        SetAlpha();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Setting fade makes this setup run only once.
        if(SnowLevelManager.SnowBlizzardFinished && !fade)
        {
            fade = true;

            RotatingXYZ[] rx = GetComponentsInChildren<RotatingXYZ>();

            for (int i = 0; i < rx.Length; i++)
            {
                rx[i].enabled = false;
            }
            
        }

        if (fade)
        {
            if (alphaMod > 0)
            {
                alphaMod -= 0.1f * Time.deltaTime;
                SetAlpha();
            }
            else
            {
                Destroy(gameObject);
            }
        }
	}

    void SetAlpha()
    {

        for (int i = 0; i < myPars.Length; i++)
        {
            Color c = parColor[i];
            c.a *= alphaMod;
            myPars[i].GetComponent<Renderer>().material.SetColor("_TintColor", c);
        }

        for (int i = 0; i < mySpriteRdrs.Length; i++)
        {
            Color c = spriteColor[i];
            c.a *= alphaMod;
            mySpriteRdrs[i].color = c;
        }

        for (int i = 0; i < myMeshRdrs.Length; i++)
        {
            Color c = meshColor[i];
            c.a *= alphaMod;
            myMeshRdrs[i].material.SetColor("_TintColor", c);
        }
    }
}
