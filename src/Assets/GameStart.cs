/*
 * Runs the title screen. The first key press hides the title and credits objects and starts this
 * object moving along its local z axis at an ever faster rate. Meanwhile OnGUI fades in the label
 * text and then fades the screen to black, and it loads the main game once the black is fully
 * opaque. Update only records the key press and FixedUpdate acts on it. GameBegin is static, so
 * other scripts can read whether the title has been dismissed.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {

	public Transform Char1;
	public static bool GameBegin;
	private Transform myCloneStar;
	private Transform Char2Clone;
	
	public GUISkin starFont;
	Color fadecolor;

	bool display2P;
	GameObject title1;
	GameObject title2;
	GameObject credits;


	public bool copy2;

	float Xspeed;
	float fallspeed;

	public Texture Black;

	float alphaFadeValue;

	float alphaWhite;

	bool keyDown;

	void Start () {
		GameBegin = false;
		display2P = true;
		fadecolor = starFont.label.normal.textColor;
		title1 = GameObject.Find("Title");
		title2 = GameObject.Find("Title2");
		credits = GameObject.Find ("Credits");

	}
	
	void Update () {
		// Latches the press. Input.anyKeyDown is true only on the frame of the press, and
		// FixedUpdate may not run on that frame, so reading it there could miss the key.
		if (Input.anyKeyDown) keyDown = true;
	}
	
	void FixedUpdate () {
		Cursor.visible = false;
		if (keyDown&&!GameBegin) {

			display2P = false;
			starFont.label.fontSize = 40;
			starFont.label.alignment = TextAnchor.UpperCenter;
			GameBegin = true;
			title1.transform.GetComponent<Renderer>().enabled=false;
			title2.transform.GetComponent<Renderer>().enabled=false;
			credits.transform.GetComponent<Renderer>().enabled=false;



		}

		if (GameBegin) {
			// fallspeed starts at zero and only decreases, so this test keeps passing and the
			// speed grows by about -2 units per second each second; after 3 seconds it is about
			// -6.
			if(fallspeed<0.5f){
			fallspeed += -Time.deltaTime*2;
			}
			transform.Translate(new Vector3(0,0,fallspeed*Time.deltaTime));
		}

		if (copy2) {
			Xspeed+=Time.deltaTime/400;
		}
		transform.Translate (new Vector3(Xspeed,0,0));

		if (Char2Clone != null) {
						Char2Clone.position = new Vector3(Char2Clone.position.x - Xspeed, transform.position.y, transform.position.z - 0.05f);
				}

		// Past z = -40 this object's audio and the main camera's audio both fade out, the camera's
		// four times faster.
		if (transform.position.z < -40) {
			GetComponent<AudioSource>().volume -= Time.deltaTime/40;
			Camera.main.GetComponent<AudioSource>().volume -= Time.deltaTime/10;
		}
	}

	void OnGUI(){
		if (display2P && Global.TwoPlayer) {
			starFont.label.normal.textColor = Color.white;
			starFont.label.fontSize = 20;
			starFont.label.alignment = TextAnchor.UpperLeft;
			GUI.Label (new Rect (0, 10, 1000, 1000), "Two-Player Mode Unlocked", starFont.label);		
		}

		// Once past z = -20 the label text fades in from transparent over about 2 seconds.
		if (transform.position.z < -20 && alphaWhite <= 1){
			alphaWhite += Time.deltaTime/2;
			starFont.label.normal.textColor = new Color(1, 1, 1, alphaWhite);
		}



		if (transform.position.z < -30) {
			// The black overlay reaches full opacity about 6 seconds after this object passes z =
			// -30, and at that point the next check loads the main game.
			alphaFadeValue += Mathf.Clamp01(Time.deltaTime / 6);
			GUI.color = new Color(alphaFadeValue,alphaFadeValue,alphaFadeValue,alphaFadeValue);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Black);
		}
		if (alphaFadeValue >= 1) {
			LoadLevelTransition.LoadLevel(LevelIndex.MAIN_GAME);
		}
	}
}
