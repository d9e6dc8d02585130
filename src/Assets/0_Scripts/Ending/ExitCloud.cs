/*
 * While a collider on layer 8 or 9 stays in this trigger, a cloud splash is created at every parTr
 * transform each physics step, passing 0 for layer 8 and 1 for layer 9.
 */
using UnityEngine;

public class ExitCloud : MonoBehaviour {
	public Transform[] parTr;

	const int aLayer = 8;
	const int bLayer = 9;
	const int a = 0;
	const int b = 1;

	void OnTriggerStay(Collider col){
		Splash (col);
	}

	void Splash(Collider col){
		if (col.gameObject.layer == aLayer) {
			for (int i = 0; i < parTr.Length; i++) {
				CloudSplash.CreateSplash(a, parTr[i]);
			}
		} else if (col.gameObject.layer == bLayer) {
			for (int i = 0; i < parTr.Length; i++) {
				CloudSplash.CreateSplash(b, parTr[i]);
			}
		}
	}
}
