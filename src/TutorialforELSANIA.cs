/*
 * Fades narrative text in and out as player A moves along z and Global flags change. OnGUI draws
 * pairs of labels for each zone. Update and OnGUI both step the single Tutocolor alpha, and OnGUI
 * writes it into the shared skin before drawing, so every visible label fades together. Later
 * blocks in Update override earlier ones in the same frame.
 */
using UnityEngine;

public class TutorialforELSANIA : MonoBehaviour {
	private Transform myPlayer;
	public GUISkin TutoFont;

	private Color Tutocolor;
	/// <summary>
	/// Each 6 s countdown starts once the player passes z 114, 339 or 513, holding that zone's text
	/// before it may fade.
	/// </summary>
	private float fade1timer,fade2timer,fade3timer;
	private bool fadelevel1;
	/// <summary>
	/// Latched once the third zone's text has faded fully out; nothing in the shown code clears it.
	/// </summary>
	private bool finaltuto;
	// Use this for initialization
	void Start () {
		myPlayer = Utility.GetATr ();
		// Copies the skin's color and starts the text invisible.
		Tutocolor = TutoFont.label.normal.textColor;
		Tutocolor.a = 0;
		fade1timer = 6;
		fade2timer = 6;
		fade3timer = 6;
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha steps are per frame, not scaled by time: 0.005 a frame takes 200 frames to go from
		// 0 to 1. The <= 1 test lets alpha reach 1.005 for one frame before it is clamped.
		if (myPlayer.position.z > 114 && fade1timer > 0) {
			fade1timer -= Time.deltaTime;
				if (Tutocolor.a <= 1){
					Tutocolor.a += 0.005f;
				}else{
					Tutocolor.a = 1f;}
		}
		// Fades out only after the first timer has run out and Global.getstar2 is set.
		if (Global.getstar2 && (fade1timer < 0)) {
				fadelevel1 = true;
				if (Tutocolor.a >0){
					Tutocolor.a -= 0.005f;
				}else{
					Tutocolor.a = 0;}
		}

		if (Global.start2) {
				if (myPlayer.position.z < 160) {
					if (Tutocolor.a <= 1){
						Tutocolor.a += 0.005f;
					} else{
						Tutocolor.a = 1f;}
				}
		}
		if (myPlayer.position.z > 160) {
			if (myPlayer.position.z < 338) {
				if (Tutocolor.a >0){
					Tutocolor.a -= 0.005f;}
				else{
					Tutocolor.a = 0;}
			}
		}

		if (myPlayer.position.z > 339 && (fade2timer > 0 )) {
			Debug.Log("hit");
			fade2timer -= Time.deltaTime;
				if (Tutocolor.a <= 1){
					Tutocolor.a += 0.005f;
				}else{
					Tutocolor.a = 1f;}
		}
		// After the second timer expires, the text fades until Global.start3 turns on.
		if (fade2timer <= 0) {
			if (!Global.start3){
				if (Tutocolor.a >0){
					Tutocolor.a -= 0.005f;}
				else{
					Tutocolor.a = 0;}
			}
		}

		if (Global.start3) {
			if (myPlayer.position.z < 400) {
				if (Tutocolor.a <= 1){
					Tutocolor.a += 0.01f;
				} else{
					Tutocolor.a = 1f;}
			}
		}
		// Steps of 0.05 empty a full alpha in 20 frames.
		if (myPlayer.position.z > 400) {
			if (myPlayer.position.z < 430) {
				if (Tutocolor.a >0){
					Tutocolor.a -= 0.05f;
				}else{
					Tutocolor.a = 0;}
			}
		}

		if (myPlayer.position.z > 430) {
			if (myPlayer.position.z < 480) {
				if (Tutocolor.a <= 1){
					Tutocolor.a += 0.01f;
				}else{
					Tutocolor.a = 1f;}
			}
		}
		if (myPlayer.position.z > 480) {
			if (myPlayer.position.z < 510) {
				if (Tutocolor.a >0){
					Tutocolor.a -= 0.05f;
				}else{
					Tutocolor.a = 0;}
			}
		}

		if (myPlayer.position.z > 513 && ( fade3timer > 0 )) {
			fade3timer -= Time.deltaTime;
				if (Tutocolor.a <= 1){
					Tutocolor.a += 0.01f;
				}else{
					Tutocolor.a = 1f;}
		}

		// Checked before the fade-out below, so the latch triggers on the frame after alpha
		// reaches 0.
		if (myPlayer.position.z > 513 && fade3timer <= 0 && Tutocolor.a <=0) {
			finaltuto = true;
		}
		if (myPlayer.position.z > 513 && fade3timer <= 0 && !finaltuto) {
			if (Tutocolor.a >0){
				Tutocolor.a -= 0.01f;}
			else{
				Tutocolor.a = 0;}
		}

		if (finaltuto) {
			if (myPlayer.position.z <= 580) {
				if (Tutocolor.a <= 1){
					Tutocolor.a += 0.01f;
				}else{
					Tutocolor.a = 1f;}
			}
		}
		// Past z 580 the text fades out regardless of the other flags.
		if (myPlayer.position.z > 580) {
				if (Tutocolor.a >0){
					Tutocolor.a -= 0.01f;}
				else{
					Tutocolor.a = 0;}
		}


	}

	/// <summary>
	/// Unity can call OnGUI more than once per frame, and the alpha steps here run on each call.
	/// </summary>
	void OnGUI (){
		Debug.Log(Global.lost1+" "+Tutocolor.a+" "+fade1timer+" "+finaltuto+" "+Global.start2+" "+Global.start3);
		// Text fades in below z 5 and out between 5 and 50; at exactly 5 neither branch runs.
		if (myPlayer.position.z < 50) {
						if (myPlayer.position.z < 5) {	
								if (Tutocolor.a <= 1) {
										Tutocolor.a += 0.005f;
								} else {
										Tutocolor.a = 1;
								}
						} else if (myPlayer.position.z > 5) {
								if (Tutocolor.a > 0) {
										Tutocolor.a -= 0.005f;
								} else {
										Tutocolor.a = 0;
								}
						}
				}
		// Writes the alpha into the shared skin, so every label drawn with it uses the same fade.
		TutoFont.label.normal.textColor = Tutocolor;
		TutoFont.label.alignment = TextAnchor.UpperCenter;
		if (myPlayer.position.z < 50) {
			if (!Global.TwoPlayer){
		// Centres a 1000-wide rect horizontally.
		GUI.Label(new Rect((Screen.width-1000)/2,4*Screen.height/5,1000,1000),"Press ← → to control", TutoFont.label);
		GUI.Label(new Rect((Screen.width-1000)/2,2*Screen.height/3,1000,1000),"At first, you believe together, we can fly everywhere", TutoFont.label);
			}else{
				GUI.Label(new Rect((Screen.width-1000)/2,2*Screen.height/3,1000,1000),"When we get closer, we feel we can fly", TutoFont.label);
				GUI.Label(new Rect((Screen.width-1000)/2,4*Screen.height/5,1000,1000),"Press ← → to control player1", TutoFont.label);
				GUI.Label(new Rect((Screen.width-1000)/2,(4*Screen.height/5)+50,1000,1000),"Press A D to control player2", TutoFont.label);

			}
	}
		// These conditions only choose which labels are drawn; how visible they are comes from the
		// alpha.
		if (!Global.start2) {
			if (myPlayer.position.z < 160) {
					if (myPlayer.position.z > 114) {
			  	  GUI.Label(new Rect(Screen.width/10,Screen.height/2-300,1000,1000),"Then it turns out that's only your thought", TutoFont.label);
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-100,1000,1000),"People may leave, just let go", TutoFont.label);
				}
			}
		}
		if (Global.start2) {
			if (myPlayer.position.z < 338) {
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-300,1000,1000),"But you can always find another one", TutoFont.label);
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-100,1000,1000),"One looks more reliable and hard to change", TutoFont.label);
			}
		}

		if (!Global.start3) {
			if (myPlayer.position.z > 339) {
				GUI.Label (new Rect(3*Screen.width/10,Screen.height/2-300,1000,1000),"However, you may be alone again", TutoFont.label);
				GUI.Label (new Rect(3*Screen.width/10,Screen.height/2-100,1000,1000),"Because you want your life more variable", TutoFont.label);
			}
		}

		if (Global.start3) {
		if (myPlayer.position.z < 430) {
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-300,1000,1000),"You can always find someone think you are attractive", TutoFont.label);
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-100,1000,1000),"Want to be around with you", TutoFont.label);
			}
		}
		if (myPlayer.position.z > 430) {
			if (myPlayer.position.z < 510) {
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-300,1000,1000),"But you are so bright and always moving forward", TutoFont.label);
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-100,1000,1000),"A mundane person cannot follow you", TutoFont.label);
			}
		}

		// Shown from z 513 until finaltuto latches.
		if (myPlayer.position.z > 513 && !finaltuto) {
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-300,1000,1000),"Even though, don't be upset", TutoFont.label);
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-100,1000,1000),"There is always someone up there waiting for you", TutoFont.label);
		}

		if (finaltuto) {
			if (myPlayer.position.z < 580){
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-300,1000,1000),"Look around, keep seeking", TutoFont.label);
				GUI.Label (new Rect(Screen.width/10,Screen.height/2-100,1000,1000),"You can even feel the connection between you two", TutoFont.label);
			}
		}
	}
}
