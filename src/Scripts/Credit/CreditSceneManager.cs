/*
 * Loads the ending scene additively, clears the game-running flags, restores normal time scale and
 * stops the screen from sleeping.
 */
using UnityEngine;

public class CreditSceneManager : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevelAdditive (LevelIndex.ENDING);
		GameController.isInGame = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1;
        TitleScreenManager.gameStarted = false;
    }

	void Update()
	{
	
	}
}
