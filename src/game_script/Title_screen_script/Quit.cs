/*
 * Menu option that asks the application to quit.
 */
using UnityEngine;

public class Quit : ManuOptions {
	
	public override void Activate () {
		Application.Quit();
	}
}
