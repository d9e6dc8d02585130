/*
 * Back starts FadeEffect.FadeOut(2, 0), waits two seconds, then loads the title screen scene.
 */
using UnityEngine;
using System.Collections;

public class CreditEnd : MonoBehaviour
{

	void Start()
	{
	
	}

	void Update()
	{
	
	}

    IEnumerator Back()
    {
        FadeEffect.FadeOut(2, 0);

        yield return new WaitForSeconds(2);

        Application.LoadLevel(LevelIndex.TITLE_SCREEN);
    }
}
