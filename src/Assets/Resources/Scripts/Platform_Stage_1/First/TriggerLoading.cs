/*
 * Raises the static loadNow flag, which TitleScreenManager's Update consumes to start StartFast.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerLoading : MonoBehaviour 
{
	public void LoadGame()
	{
		TitleScreenManager.loadNow = true;
	}

}
