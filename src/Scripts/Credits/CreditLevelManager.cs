/*
 * Once character A passes z = 4523, counts down four seconds and then loads the splash screen. A
 * defaults to 0.
 */
using UnityEngine;

public class CreditLevelManager : MonoBehaviour
{
	readonly int A ;
	readonly int B = 1;
	Transform[] playerTr = new Transform[2];

	float delayloadtime = 4f;

	void Start()
	{
		playerTr[A] = Utility.GetATr ();
		playerTr[B] = Utility.GetBTr ();
	}

	void Update()
	{
		if(playerTr[A].position.z > 4523f){

			delayloadtime -= Time.deltaTime;
			
			if( delayloadtime <= 0 ){
				
				Application.LoadLevel(LevelIndex.SPLASH_SCREEN);
				
			}

		}
	}
}
