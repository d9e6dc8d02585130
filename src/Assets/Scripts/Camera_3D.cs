/*
 * Moves the camera after two characters: it slerps toward a point above their midpoint, and the
 * height is eased so it backs off as they separate. Update measures the x and z gaps, moves toward
 * MidPos, and only afterwards updates yPos in CameraYPos, so the height used lags by one frame.
 * Behaviour depends on CharacterManager.gameStage, and the camera's z is capped below
 * constellationCheckpoint.maxZPos.
 */
using UnityEngine;

public class Camera_3D : MonoBehaviour {
	private float lerpSpeed = 10.0f;
	
	private Transform myTr;
	private float cameraUpOffset = 10.0f;
	
	private float xDist;
	private float zDist;
	
	private float minView = 50.0f;
	
	private float zoomMod = 1.2f;
	/// <summary>
	/// While positive, this holds the camera back at a fixed height derived from
	/// CharacterManager.xDistMax and counts down each frame.
	/// </summary>
	public static float zoomTime = 0.0f;

	public Transform char1;
	public Transform char2;
	
	private float yPosStart = 120.0f;
	private float yPos;
	private float yPosSet;
	private float minDist = 15.0f;
	private float cameraBackMod = 0.5f;
	private float yPosMin = 50.0f;
	private float yPosLerpRate = 0.5f;
	
	private float zPosTransition;
	private float upperBoundaryZmod = 20.0f;
	private float zPosTransitionAc = 5.0f;
	private float zPosTransitionSpeed;
	private float minPosLerpSpeed = 3.0f;
	
	private Vector3 midPos;
	
	private bool fallIntoCamera;
	
	void Start () {
		myTr = transform;
		yPos = yPosStart;
		
		midPos = char1.position;
		zoomTime = 0.0f;
		
	}
	void Update () {
		xDist = Mathf.Abs(char1.position.x - char2.position.x);
		zDist = Mathf.Abs(char1.position.z - char2.position.z);
		
		myTr.position = Vector3.Slerp(myTr.position, MidPos(), lerpSpeed * Time.deltaTime);
		
		CameraYPos();
		
	}
	
	private void CameraYPos()
	{
		if (CharacterManager.gameStage == CharacterManager.STAGE.PRE) {
			yPosSet = yPosMin;
		}
		else {
			if (zoomTime > 0) {
				zoomTime-= Time.deltaTime;
				yPosSet = yPosMin + (CharacterManager.xDistMax - minDist)*cameraBackMod *zoomMod;
			}
			else {
				zoomTime = 0.0f;
				if(xDist > minDist) {
					// Example: with xDist = 35 and zDist = 10, the target height is 50 + (10 + 35
					// - 15) × 0.5 = 65.
					yPosSet = yPosMin + (zDist + xDist - minDist)*cameraBackMod;
				}
				else {
					yPosSet = yPosMin + zDist*cameraBackMod;
				}
			}
		}
		
		
				
		yPos = Mathf.Lerp (yPos, yPosSet, yPosLerpRate * Time.deltaTime);
	}
	private void CameraFeildOfView()
	{
		Camera.main.fieldOfView = Vector3.Distance(char1.position, char2.position) * (1.3f) + 10.0f;
		if(Camera.main.fieldOfView < minView) Camera.main.fieldOfView = minView;
	}
		
	private Vector3 MidPos() {
		
		if (CharacterManager.gameStage == CharacterManager.STAGE.PRE) {
			// In PRE, the camera follows char1's x at z = 5 until char1 drops more than
			// cameraUpOffset below the camera; after that it tracks char1's full position.
			if(!fallIntoCamera) {
				if(char1.position.z < myTr.position.z - cameraUpOffset) {
					fallIntoCamera = true;
				}
				midPos = new Vector3(char1.position.x, 0, 5);
			}
			else {
				midPos = char1.position;
			}
			
			
		}
		else {
			Vector3 targetPos = (char1.position + char2.position)/2;
			midPos = Vector3.Slerp(midPos, targetPos,  minPosLerpSpeed * Time.deltaTime);
			
		}
				
		if (midPos.z + cameraUpOffset < constellationCheckpoint.maxZPos - upperBoundaryZmod) {
			if(zPosTransition < midPos.z + cameraUpOffset) {
				zPosTransitionSpeed += zPosTransitionAc * Time.deltaTime;
				zPosTransition += zPosTransitionSpeed * Time.deltaTime;
			}
			else {
				zPosTransitionSpeed = 0.0f;
				zPosTransition = midPos.z + cameraUpOffset;
			}
		}
		else {
			zPosTransitionSpeed = 0.0f;
			zPosTransition = constellationCheckpoint.maxZPos - upperBoundaryZmod;
		}
		
		// The camera's z sits cameraUpOffset above the midpoint, capped at 20 below the
		// checkpoint's maxZPos.
		float zMid = Mathf.Min(midPos.z + cameraUpOffset, constellationCheckpoint.maxZPos - upperBoundaryZmod);
		return new Vector3 (midPos.x, yPos, zMid);
	}
	

	
	
}
