using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds timed trail points in two static instances made by Initialize, and turns a character's
/// position relative to those points into an acceleration. AddTrailPos stores points and Update
/// ages and drops them. TrailList is not a MonoBehaviour, so its Update runs only when something
/// calls it.
/// </summary>
public class TrailList
{
    public class TrailParticle
    {
        public Vector3 pos;
        public float t;
        public TrailParticle(Vector3 pos, float lifetime)
        {
            t = lifetime;
            this.pos = pos;
        }
    }
    /// <summary>
    /// Null until Initialize runs; each call replaces both instances with empty ones.
    /// </summary>
    public static TrailList[] instances;

    public List<TrailParticle> trailPos = new List<TrailParticle>();
    float trailLifeTime = 1f;
    public const float Z_DELTA = 5;


    float X_RANGE = 10;
    float AC_SET = 30;
    float DE_SET = 10f;
    float DE_INTO_LV_V = 60f;

    private TrailList()
    { 
    }

    public static void Initialize()
    {
        TrailList.instances = new TrailList[]
        {
            //order matters
            new TrailList(),
            new TrailList()
        };
    }

    public void AddTrailPos(Vector3 pos)
    {
        trailPos.Add(new TrailParticle(pos, trailLifeTime));
    }
    public void Update()
    {
        trailPos.ForEach(p => p.t -= Time.deltaTime);
        // A point is dropped once its remaining time falls below zero.
        trailPos.RemoveAll(p => p.t < 0);
    }
    public void SetLifetime(float t)
    {
        // Affects only points added later and adds one extra second, so SetLifetime(2) gives
        // 3-second points.
        trailLifeTime = t + 1;
    }
    public float GetAcceleration(Vector3 charPos)
    {
        // Default is −10. In stage IV, any point within 10 in x whose z lies up to 5 ahead of the
        // character gives +30; for example, a point at z=100 and a character at z=97 qualify. In
        // stage V the value is −60.
        float retVal = -DE_SET;

        if(CharacterManager.gameStage==CharacterManager.STAGE.IV)
        {
            foreach (TrailParticle pos in trailPos) 
            {
                if (Mathf.Abs(charPos.x - pos.pos.x) < X_RANGE && (charPos.z > pos.pos.z - Z_DELTA && charPos.z < pos.pos.z))
                {
                    retVal = AC_SET;
                }
            }
        }
        else if(CharacterManager.gameStage==CharacterManager.STAGE.V)
        {
            retVal = -DE_INTO_LV_V;
        }
        return retVal;
    }


}
