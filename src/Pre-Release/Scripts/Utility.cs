/*
 * Shared static helpers for screen aspect, distances on the x-z plane, eased value changes, alpha
 * setting, cached scene lookups, and rectangle and screen containment tests.
 */
using UnityEngine;

public static partial class Utility {
	
	/// <summary>
	/// 0 means not yet computed; the value is cached on first read, so later screen size changes
	/// are not reflected.
	/// </summary>
	static float _widthRatioComparedToIphone5 = 0;
	public static float widthRatioComparedToIphone5 {
		
		get {
			if (_widthRatioComparedToIphone5 == 0) {
				// Screen aspect divided by 1136:640; for example, 1920×1080 gives 1228800 /
				// 1226880, about 1.0016.
				_widthRatioComparedToIphone5 = (float)(Screen.width*640) / (float)(1136 * Screen.height);
				
			}
			return _widthRatioComparedToIphone5;
		}
	}
	
	/// <summary>
	/// Distance on the x-z plane; y is ignored.
	/// </summary>
	public static float Distance2D (Vector3 a, Vector3 b) {
		return Vector2.Distance(new Vector2(a.x,a.z), new Vector2(b.x, b.z));
	}
	
	public static float Distance2D (Transform a, Transform b) {
		return Distance2D(a.position, b.position);
	}
	
	/// <summary>
	/// Moves at most approachSpeed × deltaTime toward the target and snaps once within one step.
	/// With speed 2 and deltaTime 0.1, 0 becomes 0.2, while 0.9 snaps to a target of 1.
	/// </summary>
	public static void Approach (ref float origin, float target, float approachSpeed) {
		if (origin > target + approachSpeed * Time.deltaTime) {
			origin = origin - approachSpeed * Time.deltaTime;
		} else if (origin < target - approachSpeed * Time.deltaTime) {
			origin = origin + approachSpeed * Time.deltaTime;
		} else {
			origin = target;
		}
	}

	/// <summary>
	/// The fraction moved depends on frame time; Mathf.Lerp clamps it, so lerpRate × deltaTime ≥ 1
	/// lands exactly on the target.
	/// </summary>
	public static void LerpApproach (ref float origin, float target, float lerpRate) {
		origin = Mathf.Lerp(origin, target, lerpRate * Time.deltaTime);
	}

	/// <summary>
	/// Reversed bounds are swapped. A value outside the range eases back toward the bound it
	/// crossed, and a value inside is left unchanged.
	/// </summary>
	public static void LimitValue (ref float val, float min, float max, float lerpRate) {
		
		if (min > max) {
			float temp = min;
			min = max;
			max = temp;
			
		}
		
		if (val > max) {
			val = Mathf.Lerp(val, max, lerpRate * Time.deltaTime);
		} else if (val < min) {
			val = Mathf.Lerp(val, min, lerpRate * Time.deltaTime);
		}
	}

	/// <summary>
	/// Hard clamp with the same bound swap.
	/// </summary>
	public static void LimitValue (ref float val, float min, float max) {
		
		if (min > max) {
			float temp = min;
			min = max;
			max = temp;
			
		}
		
		if (val > max) {
			val = max;
		} else if (val < min) {
			val = min;
		}
	}	
	
	/// <summary>
	/// The shader must have a _TintColor property. Reading renderer.material gives that renderer
	/// its own material copy, so other objects are unaffected.
	/// </summary>
	public static void SetAlpha (ref ParticleSystem par, float alpha) {
		Color col;
		col = par.GetComponent<Renderer>().material.GetColor("_TintColor");
		par.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(col.r,col.g,col.b,alpha));
	}
	
	/// <summary>
	/// Changes the given material itself, so every renderer that shares it changes too.
	/// </summary>
	public static void SetAlphaTintColor (ref Material mat, float alpha) {

		Color col;
		col = mat.GetColor("_TintColor");
		
		mat.SetColor("_TintColor", new Color(col.r,col.g,col.b,alpha));
	}	
	
	
	
	
	
	
	public static void SetAlpha (ref MeshRenderer meshRdr, float alpha) {
		
		Color col;
		col = meshRdr.material.GetColor("_TintColor");
		meshRdr.material.SetColor("_TintColor", new Color(col.r,col.g,col.b,alpha));
		
	} //setalpha
	
	
	/// <summary>
	/// Keeps the RGB values and replaces only the alpha.
	/// </summary>
	public static void SetAlpha (ref SpriteRenderer rdr, float alpha) {
		rdr.color = new Color(rdr.color.r, rdr.color.g, rdr.color.b, alpha);
	}

	
	public static void SetAlpha(ref UnityEngine.UI.Image img, float alpha) {
		img.color = new Color(img.color.r, img.color.g,img.color.b, alpha);
	}

	
	/// <summary>
	/// Looks up the active object named Char1 and caches its transform; the search runs again once
	/// the cached object is destroyed.
	/// </summary>
	static Transform _aTr;
	public static Transform GetATr () {
		if (_aTr == null) {
			_aTr = GameObject.Find("Char1").transform;
		}
		return _aTr;
	}

	/// <summary>
	/// Same lookup and cache for Char2.
	/// </summary>
	static Transform _bTr;
	public static Transform GetBTr () {
		if (_bTr == null) {
			_bTr = GameObject.Find("Char2").transform;
		}
		return _bTr;
	}
	
	static Transform _camTr;
	public static Transform CamTr {
		get {
			if (_camTr == null) {
				_camTr = Camera.main.transform;
			}
			return _camTr;
		}
	}
	
	public static bool WithinRect (Vector3 targetPos, Transform centerTr, float width, float height) {
		return WithinRect(targetPos, centerTr.position, width, height); 
	}
	
	public static bool WithinRect (Transform targetTr, Vector3 centerPos, float width, float height) {
		return WithinRect(targetTr.position, centerPos, width, height);
	}	
	
	public static bool WithinRect (Transform targetTr, Transform rectTr, float width, float height) {
		return WithinRect(targetTr.position, rectTr.position, width, height);
	}		
	
	/// <summary>
	/// Axis-aligned test on the x-z plane, with width along x and height along z; the inequalities
	/// are strict, so a point on an edge returns false.
	/// </summary>
	public static bool WithinRect (Vector3 targetPos, Vector3 centerPos, float width, float height) {
		if (targetPos.x < centerPos.x + width / 2 &&
		    targetPos.x > centerPos.x - width / 2 &&
		    targetPos.z < centerPos.z + height / 2 &&
		    targetPos.z > centerPos.z - height / 2)
		{
			return true;
		}
		return false;
	}	
	
	
	
	static Camera _cam;
	public static Camera cam {
		get {
			if (_cam == null) {
				_cam = Camera.main;
			}
			return _cam;
		}
	}
		
	/// <summary>
	/// The screen is widened by (modifier - 1) on every side; with 1.2, x passes from -0.2 to 1.2
	/// times the pixel width, and y likewise.
	/// </summary>
	public static bool WithinScreen (Vector3 pos, float modifier = 1.2f) {
		Vector3 screenPoint;
		screenPoint = cam.WorldToScreenPoint(pos);
		
		if (
	    screenPoint.x > cam.pixelWidth * modifier || 
	    screenPoint.x < -cam.pixelWidth * (modifier - 1f) || 
	    screenPoint.y > cam.pixelHeight * modifier || 
	    screenPoint.y < -cam.pixelHeight * (modifier - 1f))
		{
			return false;
		}
		return true;
	}		
	
	/// <summary>
	/// Projects the two opposite corners of an x-z rectangle and fails only if the first is past
	/// the right or top margin or the second is past the left or bottom margin; this treats A as
	/// the lower-left corner on screen.
	/// </summary>
	public static bool RectWithinScreen (Vector3 pos, float width, float height, float modifier = 1.2f) {

		Vector3 deltaPos = new Vector3(width/2, 0, height/2);
		Vector3 screenPointA = cam.WorldToScreenPoint(pos - deltaPos);
		Vector3 screenPointB = cam.WorldToScreenPoint(pos + deltaPos);
		
		if (
	    screenPointA.x > cam.pixelWidth * modifier || 
	    screenPointA.y > cam.pixelHeight * modifier || 
	    screenPointB.x < -cam.pixelWidth * (modifier - 1f) || 
	    screenPointB.y < -cam.pixelHeight * (modifier - 1f))
		{
			return false;
		}
		return true;
	}		

}
