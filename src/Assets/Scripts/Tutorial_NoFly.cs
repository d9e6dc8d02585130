/*
 * A reduced form of the tutorial caption. It fades the control hint in at the start and fades it
 * out once the players first come within 5 units horizontally or player one rises above z 20. It
 * draws the hint only while CharControl_upanddown2 reports no end state.
 */
using UnityEngine;

public class Tutorial_NoFly : MonoBehaviour {

	private Transform myPlayer1;
	private Transform myPlayer2;
	public GUISkin TutoFont;
	private Color Tutocolor;

	private bool firstmeet;
	private bool displaymeet;

	
	void Start () {
		myPlayer1 = Utility.GetATr();
		myPlayer2 = Utility.GetBTr();
		Tutocolor = new Color(TutoFont.label.normal.textColor.r, TutoFont.label.normal.textColor.g, TutoFont.label.normal.textColor.b, 0);
		firstmeet = false;
		displaymeet = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Mathf.Abs(myPlayer1.position.x - myPlayer2.position.x) <5){
			firstmeet = true;
		}
	}
	void OnGUI() {
		if(myPlayer1.position.z<10 && firstmeet == false){	// the first appearance as the start
			if(Tutocolor.a <=1){
				Tutocolor.a += 0.005f;
			}else{Tutocolor.a =1;}
		}else if(myPlayer1.position.z>20){	// go out of the screen for tutorial 1
			if(Tutocolor.a >0)
			Tutocolor.a-=0.005f;
			else{Tutocolor.a=0;}
		}
		
		if(firstmeet==true){
			if(Tutocolor.a>0 && displaymeet == false){
				Tutocolor.a-=0.005f;
			}
			// After this fade-out, displaymeet stays true, which hides the hint for the rest of
			// the level even if alpha climbs again.
			if(Tutocolor.a <= 0.001f){
				displaymeet = true;
			}
			if(displaymeet==true){
				if(myPlayer1.position.z<20 && Tutocolor.a<=1){
					Tutocolor.a+=0.005f;
				}
			}
		}
		
		TutoFont.label.normal.textColor = Tutocolor;
		TutoFont.label.alignment = TextAnchor.UpperCenter;
		
		if(CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE && displaymeet==false)
			GUI.Label(new Rect((Screen.width-1000)/2, 4*Screen.height/5, 1000,1000),"Press ← → to control", TutoFont.label);
		
	}
}
