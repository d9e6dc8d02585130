/*
 * Shows end credits as the player moves along z, with labels for z 700 to 1000 and 1100 to 1200.
 * Each 100-unit stretch fades its labels in over its first half and out over its second. Nothing
 * is drawn between 1000 and 1100, and the single shared fadecolor keeps whatever alpha it had
 * across that gap.
 */
using UnityEngine;

public class CreditsforELSANIA : MonoBehaviour {

    Transform myPlayer;
    public GUISkin starFont;
    private Color fadecolor;
	// Use this for initialization
	void Start () {
        // Needs an object tagged "Player"; alpha starts at 0 so the first labels appear gradually.
        myPlayer = GameObject.FindGameObjectWithTag("Player").transform;
        fadecolor = starFont.label.normal.textColor;
        fadecolor.a = 0f;
    }
	
	// Update is called once per frame
	void Update () {

    }

    /// <summary>
    /// Each OnGUI call, of which there can be several per frame, steps alpha by 0.005, so going
    /// from 0 to 1 takes 200 calls.
    /// </summary>
    void OnGUI()
    {
        if (myPlayer.position.z > 700)
        {
            starFont.label.alignment = TextAnchor.UpperLeft;
        }
        if (myPlayer.position.z > 700)
        {
            if (myPlayer.position.z < 800)
            {
                // Fade in below the midpoint; at exactly 750 neither branch runs and alpha holds.
                if (myPlayer.position.z < 750)
                {
                    if (fadecolor.a <= 1f)
                    {
                        fadecolor.a += 0.005f;
                    }
                    else { fadecolor.a = 1f; }
                }
                else if (myPlayer.position.z > 750)
                {
                    if (fadecolor.a > 0f)
                    {
                        fadecolor.a -= 0.005f;
                    }
                    else { fadecolor.a = 0f; }
                }
                // Color is a struct, so the edited copy must be written back for the label to use
                // the new alpha.
                starFont.label.normal.textColor = fadecolor;
                GUI.Label(new Rect(Screen.width / 10, Screen.height / 2, 1000, 1000), "Designed by Lena&Theo", starFont.label);
            }
        }

        if (myPlayer.position.z > 800)
        {
            if (myPlayer.position.z < 900)
            {
                if (myPlayer.position.z < 850)
                {
                    if (fadecolor.a <= 1f)
                    {
                        fadecolor.a += 0.005f;
                    }
                    else { fadecolor.a = 1f; }
                }
                else if (myPlayer.position.z > 850)
                {
                    if (fadecolor.a > 0f)
                    {
                        fadecolor.a -= 0.005f;
                    }
                    else { fadecolor.a = 0f; }
                }
                starFont.label.normal.textColor = fadecolor;
                // Four lines stacked around mid-screen at -200, -100, +100 and +200 pixels.
                GUI.Label(new Rect(6 * Screen.width / 10, Screen.height / 2 - 200, 1000, 1000), "Music from Wayne Gratz", starFont.label);
                GUI.Label(new Rect(6 * Screen.width / 10, Screen.height / 2 - 100, 1000, 1000), "\"Night Night Teddy\"", starFont.label);
                GUI.Label(new Rect(6 * Screen.width / 10, Screen.height / 2 + 100, 1000, 1000), "Joe Hisaishi", starFont.label);
                GUI.Label(new Rect(6 * Screen.width / 10, Screen.height / 2 + 200, 1000, 1000), "\"Yume no Hoshizara\"", starFont.label);
            }
        }

        if (myPlayer.position.z > 900)
        {
            if (myPlayer.position.z < 1000)
            {
                if (myPlayer.position.z < 950)
                {
                    if (fadecolor.a <= 1f)
                    {
                        fadecolor.a += 0.005f;
                    }
                    else { fadecolor.a = 1f; }
                }
                else if (myPlayer.position.z > 950)
                {
                    if (fadecolor.a > 0f)
                    {
                        fadecolor.a -= 0.005f;
                    }
                    else { fadecolor.a = 0f; }
                }
                starFont.label.normal.textColor = fadecolor;
                GUI.Label(new Rect(Screen.width / 10, Screen.height / 2, 1000, 1000), "Exclusive version for Mira Holm", starFont.label);
            }
        }

        // Starts at 1100, not 1000, so whatever alpha the previous stretch left behind is where
        // this fade-in begins.
        if (myPlayer.position.z > 1100)
        {
            if (myPlayer.position.z < 1200)
            {
                if (myPlayer.position.z < 1150)
                {
                    if (fadecolor.a <= 1f)
                    {
                        fadecolor.a += 0.005f;
                    }
                    else { fadecolor.a = 1f; }
                }
                else if (myPlayer.position.z > 1150)
                {
                    if (fadecolor.a > 0f)
                    {
                        fadecolor.a -= 0.005f;
                    }
                    else { fadecolor.a = 0f; }
                }
                starFont.label.normal.textColor = fadecolor;
                GUI.Label(new Rect(7 * Screen.width / 10, Screen.height / 2, 1000, 1000), "Happy Birthday!", starFont.label);
            }
        }
    }
}
