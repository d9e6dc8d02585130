/*
 * Renders this camera into a screen-sized render texture that the fog material reads as
 * _CameraMask, and draws a green gizmo between the material's near and far distances.
 */
using UnityEngine;

public class FogMaskCamera : MonoBehaviour
{
	public Material material;

	void Start ()
	{
		GetComponent<Camera>().targetTexture = new RenderTexture(Screen.width, Screen.height, 16);
		material.SetTexture("_CameraMask", GetComponent<Camera>().targetTexture);
	}

	void OnDestroy ()
	{
		// The texture is created in Start, so it is released here.
		Destroy(GetComponent<Camera>().targetTexture);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;

		float near = material.GetFloat("_Near");
		float far = material.GetFloat("_Far");

		Vector3 nearPos = transform.TransformPoint(near * Vector3.forward);
		Vector3 farPos = transform.TransformPoint(far * Vector3.forward);

		Gizmos.DrawRay(nearPos, farPos - nearPos);
	}
}
