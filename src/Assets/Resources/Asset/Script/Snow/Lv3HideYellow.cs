/*
 * Once stage III begins, fades this sprite's alpha from 0 to 1 over about one second, then
 * disables itself.
 */
using UnityEngine;

public class Lv3HideYellow : MonoBehaviour {
    SpriteRenderer myRdr;
    /// <summary>
    /// Starts at 0, but the renderer is only touched once stage III is reached.
    /// </summary>
    float myAlpha = 0;
    
    void Start()
    {
        myRdr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update () {
        if (CharacterManager.gameStage == CharacterManager.STAGE.III)
        {
            if (myAlpha < 1)
            {
                myAlpha += Time.deltaTime;
                Utility.SetAlpha(ref myRdr, myAlpha);
            }
            else {
                enabled = false;
            }
        }
	}
}
