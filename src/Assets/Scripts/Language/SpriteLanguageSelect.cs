/*
 * Drives three child sprite renderers named CN, CNT and EN from this object's own SpriteRenderer.
 * While that renderer is enabled, only the child for the saved language is enabled, and all three
 * copy its color each frame, so tint and fades on this object carry over. While it is disabled,
 * all three children are hidden.
 */
using UnityEngine;

// 是使用SpriteRender的物件選擇語言使用
public class SpriteLanguageSelect : MonoBehaviour {

    private Transform myTr;
    private SpriteRenderer CN_Image;
    private SpriteRenderer CNT_Image;
    private SpriteRenderer EN_Image;
    private SpriteRenderer myImage;

    // Use this for initialization
    void Start() {
        myTr = GetComponent<Transform>();
        myImage = GetComponent<SpriteRenderer>();
        CN_Image = myTr.Find("CN").GetComponent<SpriteRenderer>();
        CNT_Image = myTr.Find("CNT").GetComponent<SpriteRenderer>();
        EN_Image = myTr.Find("EN").GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update() {
        // Only the enabled flag is checked. A renderer faded to zero alpha but still enabled keeps
        // the chosen child enabled, with the same zero alpha.
        if (myImage.enabled)
        {
            switch (SaveAndLoad.instance.gameData.language)
            {
                case LANGUAGE.CN:
                     CN_Image.enabled = true;
                    CNT_Image.enabled = false;
                     EN_Image.enabled = false;
                    break;
                case LANGUAGE.CNT:
                     CN_Image.enabled = false;
                    CNT_Image.enabled = true;
                     EN_Image.enabled = false;
                    break;
                case LANGUAGE.EN:
                     CN_Image.enabled = false;
                    CNT_Image.enabled = false;
                     EN_Image.enabled = true;
                    break;
            }
            // Colors are copied to the disabled children too, so a child already has the right
            // tint on the frame the language switches.
            EN_Image.color = myImage.color;
            CN_Image.color = myImage.color;
            CNT_Image.color = myImage.color;
        }
        else 
        {
            EN_Image.enabled = false;
            CN_Image.enabled = false;
            CNT_Image.enabled = false;
        }
    }
}
