using UnityEngine;

public class DrawGizmosCube : MonoBehaviour
{
    private Transform myTr;

    public Color gizmosColor = Color.white;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDrawGizmos() {
        if (myTr == null) {
			myTr = transform;
		}
		else
        {
            Gizmos.color = gizmosColor;
            // A flat box built from local scale x and z, with zero height. Rotation and parent
            // scale are ignored, and the first call draws nothing.
            Gizmos.DrawWireCube(myTr.position, new Vector3 (myTr.localScale.x, 0, myTr.localScale.z));
        }
    }
}
