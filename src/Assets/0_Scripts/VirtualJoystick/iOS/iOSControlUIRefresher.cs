/*
 * MonoBehaviour whose Start and Update have empty bodies.
 */
using UnityEngine;

public class iOSControlUIRefresher : MonoBehaviour {
	void Start(){
	}
	void Update(){
	}
}
