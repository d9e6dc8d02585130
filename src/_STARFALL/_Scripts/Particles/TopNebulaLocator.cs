/*
 * Keeps a window three nebula widths wide (80 units each) around the screen edges. Start takes the
 * left edge from the object's own position, and the right edge is derived from it. If the left
 * edge comes on screen, the window shifts left by one width. If the right edge comes inside the
 * pixel width, the window shifts right by one width. When activated is set, a pooled prefab is
 * placed at the new edge.
 */
using UnityEngine;

public class TopNebulaLocator : MonoBehaviour 
{
	[SerializeField] private Transform prefabTr;

	private Vector3 leftEdgePos;
	private Vector3 rightEdgePos
	{
		get
		{
			// With three nebulae and width 80, a left edge at x=0 gives a right edge at x=160.
			return leftEdgePos + Vector3.right * individualNebulaWidth * (myNebulaCount-1);
		}
	}
	[SerializeField] private Transform[] parTr;

	private Transform myTr;

	private Camera cam;

	private bool activated;

	private int POOL_SIZE = 27;

	private int myNebulaCount = 3;

	private float individualNebulaWidth = 80f;

	private float ACTIVATE_Z_OFFSET = 300f;

	void Start () 
	{
		myTr = transform;
		leftEdgePos = myTr.position;
		cam = Camera.main;
	}
	
	void Update () 
	{
		//왼쪽 끝 감지
		if(cam.WorldToScreenPoint(leftEdgePos).x > 0f)
		{
			leftEdgePos += Vector3.left * individualNebulaWidth;

			if(activated)
			{
				PoolManager.instance.ReuseObject(prefabTr, leftEdgePos, Quaternion.identity);
				Debug.Log("Move left" + Time.time);
			}
		}

		//오른쪽 끝 감지
		if(cam.WorldToScreenPoint(rightEdgePos).x < cam.pixelWidth)
		{
			// The right edge is derived, so moving the left edge right by 80 also carries the
			// right edge, for example from 160 to 240.
			leftEdgePos += Vector3.right * individualNebulaWidth;
			
			if(activated)
			{
				PoolManager.instance.ReuseObject(prefabTr, rightEdgePos, Quaternion.identity);
				Debug.Log("Move right" + Time.time);
			}
		}
	}

	void OnDrawGizmos()
	{
		// The first gizmo call only caches the transform, and later calls draw the 800×160
		// outline.
		if(myTr == null)
		{
			myTr = transform;	
		}
		else
		{
			Gizmos.color = new Color(1f, 0f, 1f, 0.3f);
			
			Gizmos.DrawWireCube(myTr.position, new Vector3(800f, 0f, 160f));
		}
	}
}
