/*
 * Replays the child particle system each time the pool reuses this object.
 */
using UnityEngine;

public class DustParticle : PoolObject
{
    public override void OnObjectReuse()
    {
        GetComponentInChildren<ParticleSystem>().Play();
    }
}
