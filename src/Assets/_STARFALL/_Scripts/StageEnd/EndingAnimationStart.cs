/*
 * Drives the Animator's "IsEnding" and "started" bools. In game it waits for the LIGHTENED end
 * state, and outside the game it waits for TitleScreenManager.gameStarted. It disables itself once
 * its condition has been applied.
 */
using UnityEngine;

public class EndingAnimationStart : MonoBehaviour 
{
	private Animator myAnimator;

	void Start () 
	{
		myAnimator = GetComponent<Animator> ();
		myAnimator.SetBool ("IsEnding", GameController.isInGame);
	}
	
	void Update () 
	{
		if (GameController.isInGame) 
		{
			if(CharacterManager.endState == CharacterManager.EndState.LIGHTENED)
			{
				myAnimator.SetBool ("IsEnding", true);
				// The animator is switched on and this script off, so the bool is set only once.
				myAnimator.enabled = true;
				enabled = false;
			}
		}
		else 
		{
			myAnimator.SetBool ("IsEnding", false);
			myAnimator.enabled = true;

			if (TitleScreenManager.gameStarted)
			{
				myAnimator.SetBool ("started", true);
				enabled = false;
			}
		}
	}
}
