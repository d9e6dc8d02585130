using UnityEngine;

public class TwoPlayerStart : ManuOptions {
	
	[SerializeField] private TitleScreenManager titleScript;
	
	public override void Activate () {
		// The mode is set before titleScript.Activate so anything it reads already holds
		// two-player.
		TitleScreenManager.twoPlayerMode = true;
		titleScript.Activate();
	}
}
