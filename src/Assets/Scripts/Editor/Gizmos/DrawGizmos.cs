/*
 * Editor gizmo at the object's position: a forward ray, a wire sphere of radius size and an
 * optional icon. The first call only caches the transform and draws nothing.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour {
	private Transform myTr;

	public Color myColor;
	public float size = 80f;
	public Texture icon;

	void OnDrawGizmos() {
		if (myTr == null) {
			myTr = transform;
		}
		else
        {
            Gizmos.color = myColor;
            Gizmos.DrawRay(myTr.position, Vector3.forward * size);
            Gizmos.DrawWireSphere(myTr.position, size);
            if (icon != null)
            {
				Gizmos.DrawIcon(myTr.position, icon.name, true);
			}
		}
			
	}
}
