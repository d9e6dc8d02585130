using UnityEngine;

//keeps a world-wide asteroid container within half the field's width of the camera: one left behind on a side is moved over to the other
public class SimpleWrapUp : MonoBehaviour {

	Transform myTr;
	Transform camTr;
	StaticeMeteorContainer container;
	float wrapWidth;

	void Start () {
		myTr = transform;
		camTr = Camera.main.transform;
		container = GetComponent<StaticeMeteorContainer>();
		wrapWidth = container.WIDTH * myTr.parent.GetComponentsInChildren<SimpleWrapUp>().Length;
	}

	void Update () {
		if (!container.isWorldWide) return;
		if (myTr.position.x < camTr.position.x - wrapWidth / 2) {
			myTr.position += Vector3.right * wrapWidth;
		} else if (myTr.position.x > camTr.position.x + wrapWidth / 2) {
			myTr.position -= Vector3.right * wrapWidth;
		}
	}
}
