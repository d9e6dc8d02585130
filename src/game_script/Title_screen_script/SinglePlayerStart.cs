/*
 * Menu option that switches to single-player mode and then activates the title screen manager.
 */
using UnityEngine;

public class SinglePlayerStart : ManuOptions {
	
	[SerializeField] private TitleScreenManager titleScript;
	
	public override void Activate () {
		TitleScreenManager.twoPlayerMode = false;
		titleScript.Activate();
	}
}
