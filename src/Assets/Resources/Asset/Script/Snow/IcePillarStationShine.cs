/*
 * Plays a one-shot flash on the sprite whenever StationShine is set. Alpha rises at 1 per second
 * up to 1, then falls at 0.5 per second down to 0, after which StationShine clears itself.
 */
using UnityEngine;

public class IcePillarStationShine : MonoBehaviour {
    public bool StationShine;

    bool ShineDone = false;
    Color myColor;

    // Use this for initialization
    void Start () {
        ShineDone = false;
        myColor = GetComponent<SpriteRenderer>().color;
    }
	
	// Update is called once per frame
	void Update () {
        // The color is applied before it is changed, so the sprite always shows the previous
        // frame's value.
        GetComponent<SpriteRenderer>().color = myColor;
        if (StationShine)
        {
            if (myColor.a < 1 && !ShineDone)
            {
                myColor += new Color(0, 0, 0, Time.deltaTime);
            }
            else {
                // ShineDone latches, so while fading out, the alpha dropping below 1 does not
                // restart the fade-in.
                ShineDone = true;
            }

            if (ShineDone)
            {
                if (myColor.a > 0)
                {
                    myColor -= new Color(0, 0, 0, Time.deltaTime/2);
                }
                else {
                    ShineDone = false;
                    StationShine = false;
                }
            }
        }
	}
}
