/*
 * A pooled ladder bar that boosts both players while both stand inside its 20 by 20 area. On each
 * such frame it calls BoostLadderManager.Boost and restarts a one-second light timer. While the
 * timer runs, light sprites fade in and frost sprites fade out; after it runs out they fade back.
 * A sound from "BoostLadderAudioContainer" plays only when the bar goes from unlit to lit.
 */
using UnityEngine;

/// <summary>
/// the single ladder ice bar that produces glowing effect for point boosting
/// </summary>
public class BoostLadderSingleBar : PoolObject
{
    /// <summary>
    /// The bar stays lit for one second after both players stop being inside.
    /// </summary>
    const float LIGHT_UP_TIME = 1f;
    const float LIGHT_ALPHA_MIN = 0.1f;

    Transform myTr, aTr, bTr;
    float height = 20;
    float width = 20;
    float bottomZ;
    float topZ;
    float leftX;
    float rightX;
    float lightUpTimer;
    public SpriteRenderer[] lightSprites;
    public SpriteRenderer[] frostSprites;
    float frostAlpha = 1;
    float lightAlpha;
    float inFrontZoffSet = 60;
    IceLadderManager myLadderManager;
    AudioContainer myAudioCon;
    Transform camTr;

    void Awake()
    {
        myTr = transform;
        myLadderManager = GetComponentInParent<IceLadderManager>();
        aTr = Utility.GetATr();
        bTr = Utility.GetBTr();
        myAudioCon = GameObject.Find("BoostLadderAudioContainer").GetComponent<AudioContainer>();
    }

    /// <summary>
    /// Bounds come from the position at reuse; moving the bar afterwards does not update them.
    /// </summary>
    public override void OnObjectReuse()
    {
        // For example, a bar at z=100 covers 90 to 110 in z.
        bottomZ = myTr.position.z - height / 2;
        topZ = myTr.position.z + height / 2;
        leftX = myTr.position.x - width / 2;
        rightX = myTr.position.x + width / 2;
        lightAlpha = LIGHT_ALPHA_MIN;
    }

    void Update()
    {
        if (WithinRange(aTr) && WithinRange(bTr))
        {
            BoostLadderManager.Boost();
			// The timer is refreshed on every frame the players are inside, so the next sound
			// plays only on entry after the bar went dark.
			if (lightUpTimer<= 0)
				myAudioCon.PlayInOrder();
            lightUpTimer = LIGHT_UP_TIME;
        }

        if (lightUpTimer > 0)
        {
            lightUpTimer -= Time.deltaTime;
            Utility.Approach(ref lightAlpha, 1, 1);
            Utility.Approach(ref frostAlpha, 0, 1);
        }
        else
        {
            Utility.Approach(ref lightAlpha, LIGHT_ALPHA_MIN, 1);
            Utility.Approach(ref frostAlpha, 1, 1);
        }

        foreach (SpriteRenderer rdr in lightSprites)
        {
            rdr.color = SetAlpha(rdr.color, lightAlpha);
        }
        foreach (SpriteRenderer rdr in frostSprites)
        {
            rdr.color = SetAlpha(rdr.color, frostAlpha);
        }
    }
    /// <summary>
    /// Color is a struct, so this changes a copy and returns it for assignment.
    /// </summary>
    Color SetAlpha(Color c, float a)
    {
        c.a = a;
        return c;
    }

    //determine wether player is within melting range
    bool WithinRange(Transform t)
    {
        // Strict comparisons, so a player exactly on an edge is outside.
        return (t.position.z > bottomZ && t.position.z < topZ && t.position.x > leftX && t.position.x < rightX);
    }

    void OnDrawGizmos()
    {
        if (myTr == null)
            myTr = transform;
        else
        {
            Gizmos.color = new Color(0.8f, 0.8f, 1, 0.3f);
            Gizmos.DrawWireCube(myTr.position, new Vector3(width, 0, height));
        }
    }
}
