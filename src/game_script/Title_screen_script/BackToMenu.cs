/*
 * Menu option that restores normal time scale and then loads the title screen.
 */
using UnityEngine;

public class BackToMenu : ManuOptions {
	
	public override void Activate () {
		Time.timeScale = 1f;
		LoadLevelTransition.LoadLevel(LevelIndex.TITLE_SCREEN);
	}
	
}
