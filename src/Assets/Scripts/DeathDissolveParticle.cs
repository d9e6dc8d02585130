/*
 * Once the static play flag is set, moves to character A, plays every child particle system, then
 * emits energy flows toward character B from random points around it between 1 and 20 seconds
 * later. Start resets play to false, so play has to be set after this component has started.
 */
using UnityEngine;

public class DeathDissolveParticle : MonoBehaviour
{
    bool started = false;
    ParticleSystem[] parSystems;
    Transform myTr;
    Transform aTr, bTr;
    float energyEmissionTimer;

    readonly float delayTime = 1;
    readonly float endTime = 20;

    public static bool play = false;

    void Start()
    {
        myTr = transform;
        parSystems = myTr.GetComponentsInChildren<ParticleSystem>();
        aTr = Utility.GetATr();
        bTr = Utility.GetBTr();
        play = false;
    }

    void Update()
    {
        if (play && !started)
        {
            started = true;
            myTr.position = aTr.position;

            foreach (var par in parSystems)
            {
                par.Play();
            }
        }

        if (started)
        {
            if (energyEmissionTimer < delayTime)
                energyEmissionTimer += Time.deltaTime;
            else if (energyEmissionTimer < endTime)
            {
                energyEmissionTimer += Time.deltaTime;

                // Emission chance drops linearly over time; e.g. at 10 seconds it is 0.5 × (20 −
                // 10) / 20 = 0.25, and it is close to 0.475 at the 1-second mark.
                if (Random.Range(0f, 1f) < 0.5f * (endTime - energyEmissionTimer) / endTime)
                {
                    float size = energyEmissionTimer * 3 + 5;
                    float angleOne = Random.Range(0f, Mathf.PI * 2);
                    float angleTwo = Random.Range(0f, Mathf.PI * 2);

                    // The two angles pick a unit-length direction on a sphere, and the radius
                    // grows with the timer, from 8 at 1 second to 65 at 20 seconds.
                    Vector3 offset = new Vector3(Mathf.Sin(angleOne) * Mathf.Cos(angleTwo),
                        Mathf.Sin(angleOne) * Mathf.Sin(angleTwo),
                                            Mathf.Cos(angleOne)) * size;
                    EmitEnergyFlow.Emit(myTr.position + offset, bTr, 135, 1, 1f, 2f);
                }
            }
        }
    }
}
