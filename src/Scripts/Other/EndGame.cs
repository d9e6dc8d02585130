/*
 * When bTr passes this object's z, fades out once and loads the splash screen ten seconds later.
 * Start resets the static gameEnd flag.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{
		public static bool gameEnd = false;
		Transform myTr;
    public Transform bTr;
    float timer = 10.0f;

    void Start()
    {
        myTr = transform;
        gameEnd = false;
    }

		void Update()
		{
			if( bTr.position.z > myTr.position.z && !gameEnd ){
				FadeEffect.FadeOut (2, 0);
				gameEnd = true;
			}
				if (gameEnd){
						timer -= Time.deltaTime;
       
        if (timer <= 0)
        {
            Application.LoadLevel(LevelIndex.SPLASH_SCREEN);
        }

    }
    
}
}
