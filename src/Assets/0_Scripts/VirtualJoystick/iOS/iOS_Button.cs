/*
 * Draws a translucent IMGUI button at its object's screen position and calls PressedButtonEffect
 * when a touch starts within size pixels of that point. Subclasses override the effect and the
 * drawn texture.
 */
using UnityEngine;

public class iOS_Button : MonoBehaviour {
	[SerializeField] float size = 80;
	[SerializeField] Texture2D myTextureDefualt;

	Transform myTr;
	Rect myRect;
	Camera cam;
	Vector2 screenPos;
	bool isTouching = false;
	void Start(){
		myTr = transform;
		myRect = new Rect ();
		cam = Camera.main;
		myRect.center = cam.WorldToScreenPoint (myTr.position);
		screenPos = myRect.center;
		// GUI rects count y from the top while WorldToScreenPoint counts from the bottom, hence
		// pixelHeight minus the y.
		myRect.center = new Vector2 (myRect.center.x - size / 2, cam.pixelHeight - myRect.y - size / 2);
		myRect.width = size;
		myRect.height = size;
	}
	void Update () {
		// A press registers only when the touch count goes from zero to above zero, so adding a
		// finger while another is held does nothing.
		if (isTouching == false ) {
			if(Input.touchCount > 0){
				isTouching = true;
				if (PressedButton ()) {
					PressedButtonEffect ();
				}
			}
		} else if (Input.touchCount == 0) {
			isTouching = false;
		}
	}
	public virtual void PressedButtonEffect(){
	}
	bool PressedButton(){
		for (int i = 0; i < Input.touchCount; i++) {
			Vector2 touchPoint = Input.GetTouch(i).position;
			// size works as a radius here, so with 80 a touch up to 80 px from the centre counts,
			// wider than the drawn square.
			if (Vector2.Distance (touchPoint, screenPos) < size)
				return true;
		}
		return false;
	}
	public virtual Texture2D currentTexture{
		get{ return myTextureDefualt;}
	}
	void OnGUI(){
		GUI.color = new Color (1, 1, 1, 0.2f);
		GUI.DrawTexture (myRect, currentTexture);
	}
}
