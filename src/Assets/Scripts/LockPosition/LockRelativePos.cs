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
        offset = targetTr.position - targetOriginalPos;
        if (lockX)
        {
            myTr.position = myOriginalPos + new Vector3(offset.x, 0, 0);
        }
        if (lockY)
        {
            myTr.position = myOriginalPos + new Vector3(0, offset.y, 0);
        }
        if (lockZ)
        {
            myTr.position = myOriginalPos + new Vector3(0, 0, offset.z);
        }
    }


}
