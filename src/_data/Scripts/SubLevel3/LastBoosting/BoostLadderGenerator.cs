using UnityEngine;

/// <summary>
/// modify the pool size to 30
/// </summary>
public class BoostLadderGenerator : SinWaveLadderGenerator
{
    /// <summary>
    /// Boost ladders keep a pool of 30 objects in place of the base size.
    /// </summary>
    public override int poolSize
    {
        get { return 30; }
    }
}
