/*
 * Fades the screen to black as the second tracked transform drifts sideways past boundaryValue,
 * and at full black holds both transforms at the edge. Update turns that transform's distance past
 * the boundary into an alpha. At near-full alpha it raises the static LeftOut or RightOut flags,
 * choosing by the sign of the first transform's x. It then clamps the first transform to ±410 and
 * places the second fadeXdiff units inward of it. OnGUI draws the black texture over the whole
 * screen at the current alpha.
 */
using UnityEngine;

public class FadeBoundary : MonoBehaviour {

    public Texture2D black;
    public float fadespeed = 1;
    public Transform[] myPlayer;
    public GameObject myController;
    /// <summary>
    /// Static, so every instance and any other script share one pair of flags; at most one is
    /// raised per frame.
    /// </summary>
    public static bool LeftOut;
    public static bool RightOut;
    public float fadeXdiff = 10;
    public float boundaryValue = 200;
    private float FadeBoundaryAlpha = 0;

    void Start () {
        FadeBoundaryAlpha = 0;
	}
	
	void Update () {
        Debug.Log(myPlayer[0].position.x);
        // The alpha grows 1/200 per unit past the boundary. Example: boundaryValue 200 and x =
        // ±350 give (350 − 200) / 200 = 0.75.
        if (Mathf.Abs(myPlayer[1].position.x) > boundaryValue) {
            if (FadeBoundaryAlpha <= 1 )
                FadeBoundaryAlpha = (Mathf.Abs(myPlayer[1].position.x) - boundaryValue ) / 200;
            else 
                FadeBoundaryAlpha = 1;
        }
        else
            FadeBoundaryAlpha = 0;
        // With the defaults, 0.99 is reached at about |x| = 398, so the flags rise just before the
        // screen is fully black.
        if (FadeBoundaryAlpha > 0.99f && myPlayer[0].position.x < 0)
            LeftOut = true;
        else if (FadeBoundaryAlpha > 0.99f && myPlayer[0].position.x > 0)
            RightOut = true;
        else {
            LeftOut = false;
            RightOut = false;
        }

        if (LeftOut) {
            if (myPlayer[0].position.x < -410f) 
                myPlayer[0].position = new Vector3(-410f, myPlayer[0].position.y, myPlayer[0].position.z);
            myPlayer[1].position = new Vector3(myPlayer[0].position.x + fadeXdiff, myPlayer[1].position.y, myPlayer[1].position.z );
        }
        else if (RightOut) {
            if (myPlayer[0].position.x > 410f) 
                myPlayer[0].position = new Vector3(410f, myPlayer[0].position.y, myPlayer[0].position.z);
            myPlayer[1].position = new Vector3(myPlayer[0].position.x - fadeXdiff, myPlayer[1].position.y, myPlayer[1].position.z );
        }
	}

	void OnGUI(){
		GUI.color = new Color (0, 0, 0, FadeBoundaryAlpha);//改變其中的背景圖片，讓畫面范圍好似發生變化
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height) ,black);//畫上黑色背景
	}
}
