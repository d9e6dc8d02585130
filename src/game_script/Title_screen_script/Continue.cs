/*
 * Menu option that clears the global pause flag so play resumes.
 */
using UnityEngine;

public class Continue : ManuOptions {
	public override void Activate () {
		GameController.isPause = false;
	}
}
