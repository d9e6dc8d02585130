/*
 * Keyboard-driven vertical menu. Down and Up arrows move a wrapping index over Options. The
 * current option is drawn opaque and the others half-transparent, and the arrow sprite is moved to
 * that option's z. Return or Space calls the option's ManuOptions.Activate. Outside the in-game
 * menu, activating an option locks input and fades every sprite to zero.
 */
using UnityEngine;

public class ManuManager : MonoBehaviour {
	
	[SerializeField] private Transform[] Options;
	[SerializeField] private Transform arrowTr;
	 private int currentOption = 0;
	public bool isInGameMenu = false;
	SpriteRenderer arrowRdr;
	
	bool disable = false;
	
	float selectedAlpha = 1f, unselectedAlpha = 0.5f, arrowAlpha = 1f;
	
	void Awake () {
		arrowRdr = arrowTr.GetComponent<SpriteRenderer>();
	}
	
	void Start () {
	
	}
	
	void Update () {
		if(!disable){
			if(Down()){
				currentOption ++;
			}
			if(Up()){
				currentOption --;
			}
		}
		
		// Wraps the index. With 3 options, Up from 0 gives -1, which becomes 2, and Down from 2
		// gives 3, which becomes 0.
		if(currentOption<0){
			currentOption = Options.Length-1;
		}else if (currentOption > Options.Length-1){
			currentOption = 0;
		}
		
		for (int i = 0; i < Options.Length; i++){
			if(i == currentOption){
					SpriteRenderer rn = Options[i].GetComponent<SpriteRenderer>();
					Utility.SetAlpha(ref rn, selectedAlpha);
				
				arrowTr.position = new Vector3 (arrowTr.position.x, arrowTr.position.y, Options[i].position.z);
			
				if(Select() && !disable){
					if(!isInGameMenu)disable = true;//if in game-menu, easy to activated...
					Options[i].GetComponent<ManuOptions>().Activate();
				}
			}else{
					SpriteRenderer rn = Options[i].GetComponent<SpriteRenderer>();
					Utility.SetAlpha(ref rn, unselectedAlpha);
			}
		}
		
		if(disable){
			Utility.Approach(ref selectedAlpha, 0f, 1f);
			Utility.Approach(ref unselectedAlpha, 0f, 1f);
			Utility.Approach(ref arrowAlpha, 0f, 1f);
		}
		
		Utility.SetAlpha(ref arrowRdr, arrowAlpha);
	}
	
	
	#region KeyboardInput
	
	bool Down(){
		return Input.GetKeyDown(KeyCode.DownArrow);
	}
	
	bool Up(){
		return Input.GetKeyDown(KeyCode.UpArrow);
	}
	
	bool Select(){
		return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space);
	}
	
	#endregion
	
}
