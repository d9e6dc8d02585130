/*
 * Pushes both players forward along z while a shared boost timer runs. Boost restarts the timer at
 * 0.5 seconds. Update counts it down, moves boostSp toward 20 while it runs and toward 0
 * afterwards, and moves both player transforms by boostSp.
 */
using UnityEngine;

public class BoostLadderManager : MonoBehaviour
{
    public const float BOOST_TIME = 0.5f;
    const float BOOST_SP_MAX = 20;
    const float BOOST_AC = 30f;
    const float BOOST_DE = 30f;

    /// <summary>
    /// Static and shared by every caller of Boost; Start resets it to 0.
    /// </summary>
    public static float boostTimer;
    Transform aTr;
    Transform bTr;
    float boostSp;

    void Start()
    {
        boostTimer = 0;
        aTr = Utility.GetATr();
        bTr = Utility.GetBTr();
    }

    void Update()
    {
        if (boostTimer > 0)
        {
            boostTimer -= Time.deltaTime;
            Utility.Approach(ref boostSp, BOOST_SP_MAX, BOOST_AC);
        }
        else
        {
            Utility.Approach(ref boostSp, 0, BOOST_DE);
        }

        if (boostSp > 0)
        {
            aTr.position += Vector3.forward * boostSp * Time.deltaTime;
            bTr.position += Vector3.forward * boostSp * Time.deltaTime;
        }
    }

    public static void Boost()
    {
        // Called every frame while both players are on a bar, so the boost lasts 0.5 s past the
        // last call.
        boostTimer = BOOST_TIME;
    }
}
