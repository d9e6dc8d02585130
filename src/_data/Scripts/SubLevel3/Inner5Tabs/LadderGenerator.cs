/*
 * Editor helper that rebuilds a sine-shaped column of lightPrefab copies inside this object's x/z
 * footprint and draws that footprint as a gizmo. The copies sit under one fresh empty object, so
 * Clear or the next build removes them in one call.
 */
using UnityEngine;

/// <summary>
/// a script for editor only. Intentionally perceated to remove from game
/// </summary>
public class LadderGenerator : MonoBehaviour
{
    public enum MOD
    {
        SIN
    }
    public Transform lightPrefab;
    public MOD myMod;
    public float T;
    public float zDelta;
    public float phi;
    public Transform emptyTr;
    Transform myTr;

    public void BuildObject()
    {
        if (myTr == null)
            myTr = transform;

        // Removes the previous batch first, so repeated builds don't stack copies.
        if (emptyTr != null)
            DestroyImmediate(emptyTr.gameObject);

        emptyTr = new GameObject().transform;
        emptyTr.parent = myTr;

        float distanceElapsed = 0;
        while (distanceElapsed < myTr.localScale.z)
        {
            // x swings by half the x scale around the centre, with period T along z and phase phi
            // in degrees. With phi=90 the first step gives sin(π/2)=1, so the first light sits on
            // the right edge.
            float xPos = myTr.position.x+myTr.localScale.x/2*Mathf.Sin(Mathf.PI*(2f/T*distanceElapsed+phi/180f));
            // z starts at the back edge (position.z − scale.z/2) and grows by zDelta, which must
            // be positive for the loop to end.
            Transform tr = Instantiate(lightPrefab, new Vector3(xPos, 0, distanceElapsed + myTr.position.z - myTr.localScale.z / 2), Quaternion.identity) as Transform;
            tr.parent = emptyTr;
            distanceElapsed += zDelta;
        }
    }
    public void Clear()
    {
        if (emptyTr != null)
            DestroyImmediate(emptyTr.gameObject);
    }
    void OnDrawGizmos()
    {
        // The first call only caches the transform; the box is drawn from the next call on.
        if (myTr == null)
            myTr = transform;
        else
        {
            Gizmos.color = new Color(0, 0, 1, 0.3f);
            Gizmos.DrawWireCube(myTr.position, new Vector3(myTr.localScale.x, 0, myTr.localScale.z));
        }
    }
}
