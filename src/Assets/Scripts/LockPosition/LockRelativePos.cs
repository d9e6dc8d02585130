/*
 * Each frame, moves this object along every locked axis by the displacement its target has made
 * since Start; unlocked axes stay wherever they are. Example: the target starts at x 2 and moves
 * to x 5, so with lockX an object that began at x 1 now sits at x 4.
 */
using UnityEngine;

// Auto adjust the myTr position, make it move with targetTr.
public class LockRelativePos : MonoBehaviour
{

    [SerializeField]
    private Transform targetTr;

    private Transform myTr;
    private Vector3 myOriginalPos;
    private Vector3 targetOriginalPos;
    private Vector3 offset;

    [SerializeField]
    private bool lockX, lockY, lockZ;

    private void Start()
    {
        myTr = transform;
        myOriginalPos = myTr.position;
        targetOriginalPos = targetTr.position;
    }
    private void Update()
    {
        // Both baselines are taken in Start, so any movement before that is not counted.
        offset = targetTr.position - targetOriginalPos;
        if (lockX)
        {
            myTr.position = new Vector3(myOriginalPos.x + offset.x, myTr.position.y, myTr.position.z);
        }
        if (lockY)
        {
            myTr.position = new Vector3(myTr.position.x, myOriginalPos.y + offset.y, myTr.position.z);
        }
        if (lockZ)
        {
            myTr.position = new Vector3(myTr.position.x, myTr.position.y, myOriginalPos.z + offset.z);
        }
    }


}
