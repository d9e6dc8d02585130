using UnityEngine;

/// <summary>
/// modify the pool size to 16
/// </summary>
public class SpeedingLightGenerator : SinWaveLadderGenerator
{

    /// <summary>
    /// Each SpeedingLightGenerator keeps a pool of 16 objects in place of the base pool size.
    /// </summary>
    public override int poolSize
    {
        get { return 16; }
    }
}
