using UnityEngine;

public class CreditSceneManager : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevelAdditive (6);
		GameController.isInGame = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1;
        TitleScreenManager.gameStarted = false;
    }

	void Update()
	{
	
	}
}
