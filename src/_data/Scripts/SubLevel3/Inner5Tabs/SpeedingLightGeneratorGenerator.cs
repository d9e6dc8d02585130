/*
 * Spawns copies of lightPrefab along a sine curve across this object's x/z footprint, one per
 * frame from a coroutine, and draws that footprint as a gizmo. If TwoPlayersOnly is set and
 * two-player mode is off, the object destroys itself before spawning anything.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// this class plays the accelaration by generating quite a lot of SpeedingLightGenerator
/// </summary>
public class SpeedingLightGeneratorGenerator : MonoBehaviour
{
    public enum MOD
    {
        SIN,
        LINE
    }
    public struct PosHolder
    {
        public Vector3 position;
        public bool isActivated;
    }

    public Transform lightPrefab;
    public MOD myMod;
    public float T;
    public float zDelta;
    public float phi;
    [SerializeField]
    bool TwoPlayersOnly;
    Transform myTr;
    Camera mainCam;
    public PosHolder[] posHolders;

    void Start()
    {
        if (TwoPlayersOnly &&!CharacterManager.twoPlayerMod)
        {
            Destroy(gameObject);
            // Returning here keeps the coroutine from starting on an object that is being
            // destroyed.
            return;
        }

        myTr = transform;
        mainCam = Camera.main;
        StartCoroutine(InstantiateDelay());
    }

    void Update()
    {
    }

    /// <summary>
    /// Uses the same x formula as LadderGenerator.BuildObject. Yielding after each Instantiate
    /// spreads the spawns over frames: scale.z 100 with zDelta 10 gives ten copies over ten frames.
    /// </summary>
    IEnumerator InstantiateDelay()
    {

        float distanceElapsed=0;
        while (distanceElapsed < myTr.localScale.z)
        {
            float xPos = myTr.position.x + myTr.localScale.x / 2 * Mathf.Sin(Mathf.PI * (2f / T * distanceElapsed + phi / 180f));
            Transform lightGeneratorTr = Instantiate(lightPrefab, new Vector3(xPos, 0, distanceElapsed+ myTr.position.z-myTr.localScale.z/2), Quaternion.identity) as Transform;
            // Parented to this object's parent, so the copies are siblings of this object, not its
            // children.
            lightGeneratorTr.parent = myTr.parent;
            yield return null;
            distanceElapsed += zDelta;
        }
    }



    void OnDrawGizmos()
    {
        // The first call only caches the transform; the box is drawn from later calls.
        if (myTr == null)
            myTr = transform;
        else
        {
            Gizmos.color = new Color(0,0,1,0.3f);
            Gizmos.DrawWireCube(myTr.position, new Vector3(myTr.localScale.x, 0, myTr.localScale.z));
        }
    }

}
