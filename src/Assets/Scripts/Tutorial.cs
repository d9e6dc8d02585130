/*
 * Shows fading tutorial captions near the bottom of the screen, driven by the two players'
 * positions and by the end state read from CharControl_upanddown2. Update only raises one-way
 * flags: the players came within 5 units horizontally, or the first caption faded out. OnGUI steps
 * one shared text alpha up or down and picks the caption to draw from those flags. In the level
 * named "TutorialTest" a separate sequence swaps the control hint for push and drag hints, then
 * fades to black and loads the main game.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	private Transform myPlayer1;
	private Transform myPlayer2;
	public GUISkin TutoFont;

	private Color Tutocolor;

	private bool firstmeet;
	private bool displaymeet;
	
	private bool beginTuto;
	private bool beginTuto2;
	
	public Texture Black;
	private float alphaFadeValue =0.0f;
	// Use this for initialization
	void Start () {
		myPlayer1 = Utility.GetATr();
		myPlayer2 = Utility.GetBTr();
		Tutocolor = new Color(TutoFont.label.normal.textColor.r, TutoFont.label.normal.textColor.g, TutoFont.label.normal.textColor.b, 0);
		firstmeet = false;
		displaymeet = false;
		beginTuto =  false;
		beginTuto2 = false;
	}
		
		// Update is called once per frame
	void Update () {
		if(Mathf.Abs(myPlayer1.position.x - myPlayer2.position.x) <5 && Application.loadedLevelName != "TutorialTest"){
			firstmeet = true;
		}
		// The second tutorial caption waits until the first has faded to almost nothing, so the
		// two never share a visible alpha.
		if(beginTuto && Tutocolor.a <= 0.01f)
		{
			beginTuto2 = true;
		}
	}

	void OnGUI() {
		// Alpha moves by a fixed 0.005 per OnGUI call, not per second, so fade speed depends on
		// how often OnGUI runs.
		if(myPlayer1.position.z<10 && firstmeet == false){	// the first appearance as the start
			if(Tutocolor.a <=1){
				Tutocolor.a += 0.005f;
			}else{Tutocolor.a =1;}
		}else if(myPlayer1.position.z>20 && Application.loadedLevelName != "TutorialTest"){	// go out of the screen for tutorial 1
			if(Tutocolor.a >0)
			Tutocolor.a-=0.005f;
			else{Tutocolor.a=0;}
		}
		
		if(firstmeet==true){
			if(Tutocolor.a>0 && displaymeet == false){
				Tutocolor.a-=0.005f;
			}
			// Once the first caption is gone, displaymeet stays true and the same alpha is reused
			// to fade the meeting caption in.
			if(Tutocolor.a <= 0.001f){
				displaymeet = true;
			}
			if(displaymeet==true){
				if(myPlayer1.position.z<20 && Tutocolor.a<=1){
					Tutocolor.a+=0.005f;
				}
			}
		}
		
		// The label style itself is changed on each call, so any other label drawn with
		// TutoFont.label picks up this alpha.
		TutoFont.label.normal.textColor = Tutocolor;
		TutoFont.label.alignment = TextAnchor.UpperCenter;
		
		if(CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE && displaymeet==false && Application.loadedLevelName != "TutorialTest")
			GUI.Label(new Rect((Screen.width-1000)/2, 4*Screen.height/5, 1000,1000),"Press ← → to control", TutoFont.label);
		
		if(CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE && firstmeet==true && displaymeet==true){
			GUI.Label(new Rect((Screen.width-1000)/2, 4*Screen.height/5, 1000,1000),"When we get closer, we feel we can fly", TutoFont.label);
		}	
		if(CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.ONGROUND){
			GUI.Label(new Rect((Screen.width-1000)/2, 4*Screen.height/5, 1000,1000),"If we regroup, miracle will happen", TutoFont.label);

		}
		
		
		//Tutorial level------Fade out
		if(Application.loadedLevelName == "TutorialTest"){		
			if(!beginTuto)
			{
				if(Tutocolor.a <=1){
					Tutocolor.a += 0.01f;
				}
			}
			if(!beginTuto2)
			{
				GUI.Label(new Rect((Screen.width-1000)/2, 4*Screen.height/5, 1000,1000),"Press ← → to control", TutoFont.label);
			}
			
			if(Mathf.Abs(myPlayer1.position.x - myPlayer2.position.x) <5){
			beginTuto = true;
			}
		
			if(beginTuto)
			{
				if(Tutocolor.a >=0 && !beginTuto2){
					Tutocolor.a -= 0.005f;
				}
				if(beginTuto2)
				{
					if(Tutocolor.a <=1){
					Tutocolor.a += 0.005f;
					}
				GUI.Label(new Rect((Screen.width-1000)/2, 4*Screen.height/5, 1000,1000),"Getting closer to push", TutoFont.label);
				GUI.Label(new Rect((Screen.width-1000)/2, 4*Screen.height/4.5f, 1000,1000),"Moving apart to drag", TutoFont.label);
				}
			}
	
		if(myPlayer1.position.z>1600){
			// Reached only in the tutorial level. Each call adds a sixth of the frame time, so at
			// one call per frame the screen is black after about six seconds and the main game
			// loads.
			alphaFadeValue += Mathf.Clamp01(Time.deltaTime / 6);
		
			GUI.color = new Vector4 (alphaFadeValue,alphaFadeValue,alphaFadeValue,alphaFadeValue);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Black);
			
			if(alphaFadeValue >= 1)
		   {
			Application.LoadLevel(LevelIndex.MAIN_GAME);
		    }
		}
	}
	}
}
