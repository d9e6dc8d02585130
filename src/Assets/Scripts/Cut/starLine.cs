/*
 * Fades in a line sprite between two stars once both report being activated. Normally it reads
 * SymbolParamidStar.Constellationcharged, or Lv5ConstellationTest.Lv5TestStarActivated when
 * LV5test is set.
 */
using UnityEngine;

public class starLine : MonoBehaviour {

    public GameObject LineStar1;
    public GameObject LineStar2;

    Color myColor;
    float LineAlpha;

    //for lv5 test
    public bool LV5test;

    void Awake()
    {
        // Hidden from the start; Update enables it once LineAlpha leaves zero and never hides it
        // again.
        GetComponent<SpriteRenderer>().enabled = false;
    }

	// Use this for initialization
	void Start () {

        LineAlpha = 0;
        myColor = GetComponent<SpriteRenderer>().color;
        
	}
	
	// Update is called once per frame
	void Update () {
        if (LineAlpha != 0)
            GetComponent<SpriteRenderer>().enabled = true;

        myColor = new Color(myColor.r, myColor.g, myColor.b, LineAlpha);
        GetComponent<SpriteRenderer>().color = myColor;


        if (!LV5test)
        {

            if (LineStar1.GetComponent<SymbolParamidStar>().Constellationcharged
            && LineStar2.GetComponent<SymbolParamidStar>().Constellationcharged
            && LineAlpha <= 1)
            {
                // Adds a third per second, so the line reaches full alpha in about 3 seconds. The
                // <= 1 test lets it end slightly above 1.
                LineAlpha += Time.deltaTime / 3;
            }
        }
        else
        {
            if (LineStar1.GetComponent<Lv5ConstellationTest>().Lv5TestStarActivated
            && LineStar2.GetComponent<Lv5ConstellationTest>().Lv5TestStarActivated
            && LineAlpha <= 1)
            {
                LineAlpha += Time.deltaTime / 3;
            }
                
        }

	}
}
