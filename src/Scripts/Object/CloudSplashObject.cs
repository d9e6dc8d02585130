/*
 * Pooled splash particle: each reuse restarts its particle system, and for a looping system
 * emission is switched back on and then cut off after two Update frames, so it gives a short
 * burst.
 */
using UnityEngine;

public class CloudSplashObject : PoolObject
{
    ParticleSystem myPar;
    bool isLooping;
    int frameToStop = 2;

    void Awake()
    {
        myPar = GetComponent<ParticleSystem>();
        isLooping = myPar.loop;
    }

    void Update()
    {
        if (isLooping)//是否會無限loop的話，在loop時關閉粒子產生
        {
            // Emission stops on the third Update after reuse, once the two-frame countdown has run
            // out.
            if (frameToStop <= 0)
            {
                myPar.enableEmission = false;
            }
            else
            {
                frameToStop--;
            }
        }
    }

    public override void OnObjectReuse()
    {
        myPar.Play();
        if (isLooping)
        {
            myPar.enableEmission = true;
            frameToStop = 2;
        }
    }
}
