/*
 * Draws a control-hint texture with OnGUI to the right of the player's screen x. Its alpha pulses
 * until the left or right arrow key is pressed, and after that it fades to zero for good, because
 * cancelDisplay is never cleared.
 */
using UnityEngine;

public class MinimalismControl : MonoBehaviour {

	public Transform playerTr;
	
	float alpha = 0f;
	
	public Texture2D controlTexture;
	
	Rect controlRect;
	
	bool cancelDisplay = false;
	bool startDisplay = false;
	
	// Use this for initialization
	void Start () {
		controlRect.height = Screen.height*0.08f;
		// Keeps the texture's 375:161 aspect. For example, a 1080-pixel-high screen gives a height
		// of 86.4 and a width of about 201.2.
		controlRect.width = controlRect.height*375/161;
	}
	
	// Update is called once per frame
	void Update () {
		controlRect.center = new Vector2(Camera.main.WorldToScreenPoint(new Vector3(playerTr.position.x, 0, 0)).x + (Screen.width*0.1f + controlRect.width/2), Screen.height*0.7f);
		
		if (!cancelDisplay){
			alpha = Mathf.Lerp(alpha, 0.8f + 0.3f*Mathf.Sin(3*Time.time), 5*Time.deltaTime);
			startDisplay = true;
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow)){
				cancelDisplay = true;
			}
		}else{
			alpha = Mathf.Lerp(alpha, 0, 5*Time.deltaTime);
			if(startDisplay && !cancelDisplay){
				cancelDisplay = true;
			}
		}
	}
	
	void OnGUI() {
        GUI.color = new Color(0.5f, 0.5f, 0.5f, alpha);
        GUI.DrawTexture(controlRect, controlTexture);
	}
}
