/*
 * Each frame sets every child particle system's playback speed to one plus the linked rotation
 * script's speed.
 */
using UnityEngine;

public class BackgroundNebula : MonoBehaviour {
	
	[SerializeField] RotatingXYZ rotateScript;
	
	ParticleSystem[] myPars;
	
	float color = 0.5f;
	void  Start (){
		myPars = GetComponentsInChildren<ParticleSystem>();	
	}
	
	void Update (){
		for (int x = 0; x < myPars.Length; x++){
			myPars[x].playbackSpeed = 1 + 1 * rotateScript.speed;
		}
	}
}
