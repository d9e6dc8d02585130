/*
 * Cross-fades three UI Image children named CN, CNT and EN by alpha, according to the saved
 * language. Each child is wrapped in a LanguageImage that keeps its own alpha and target flag.
 * Start builds the three wrappers with the current language already at full alpha. Update sets the
 * flags from the setting, turning all of them off while this object's Image is disabled, and then
 * steps every wrapper's fade.
 */
using UnityEngine;
using UnityEngine.UI;

// 是使用UI.Image的物件選擇語言使用
public class UIImageLanguageSelect : MonoBehaviour
{
    private class LanguageImage
    {
        private Image myImage;
        private float alpha;
        private Color myColor;
        public bool activate;

        public LanguageImage(string language, Transform _tr, bool _activate)
        {
            myImage = _tr.Find(language).GetComponent<Image>();
            // The color is cached once. Every Update writes it back with only alpha changed, so
            // RGB changes made to the child after construction are overwritten.
            myColor = myImage.color;
            activate = _activate;
            // The starting alpha matches the flag, so the first Update applies full or zero alpha
            // instead of fading in from zero.
            if (_activate)
            {
                alpha = 1f;
            }
            else
            {
                alpha = 0f;
            }
        }

        public void Update()
        {
            if (activate)
            {
                // The third argument is divided by Time.timeScale: at a timeScale of 0.5, fading
                // in passes 2 and fading out passes 4. Fading out always passes twice the fade-in
                // value.
                Utility.Approach(ref alpha, 1f, 1f / Time.timeScale);
            }
            else
            {
                Utility.Approach(ref alpha, 0f, 2f / Time.timeScale);
            }
            // Alpha is written even while unchanged, so the cached RGB is reapplied every frame.
            myColor.a = alpha;
            myImage.color = myColor;
        }
    }

    private RectTransform myTr;
    private Image myImage;
    private string myName;
    LanguageImage CN_Image;
    LanguageImage CNT_Image;
    LanguageImage EN_Image;

    // Use this for initialization
    void Start()
    {
        myTr = GetComponent<RectTransform>();
        myImage = GetComponent<Image>();
        // Wrappers are created only for these three languages, and Update requires all three to
        // exist.
        switch (SaveAndLoad.instance.gameData.language)
        {
            case LANGUAGE.CN:
                CN_Image = new LanguageImage("CN", myTr, true);
                CNT_Image = new LanguageImage("CNT", myTr, false);
                EN_Image = new LanguageImage("EN", myTr, false);
                break;
            case LANGUAGE.CNT:
                CN_Image = new LanguageImage("CN", myTr, false);
                CNT_Image = new LanguageImage("CNT", myTr, true);
                EN_Image = new LanguageImage("EN", myTr, false);
                break;
            case LANGUAGE.EN:
                CN_Image = new LanguageImage("CN", myTr, false);
                CNT_Image = new LanguageImage("CNT", myTr, false);
                EN_Image = new LanguageImage("EN", myTr, true);
                break;
        }
    }

    void Update()
    {
        // A disabled Image sets every flag off, so all three children fade out rather than vanish
        // at once.
        if (myImage.enabled)
        {
            switch (SaveAndLoad.instance.gameData.language)
            {
                case LANGUAGE.CN:
                    CN_Image.activate = true;
                    CNT_Image.activate = false;
                    EN_Image.activate = false;
                    break;
                case LANGUAGE.CNT:
                    CN_Image.activate = false;
                    CNT_Image.activate = true;
                    EN_Image.activate = false;
                    break;
                case LANGUAGE.EN:
                    CN_Image.activate = false;
                    CNT_Image.activate = false;
                    EN_Image.activate = true;
                    break;
            }
        }
        else
        {
            EN_Image.activate = false;
            CN_Image.activate = false;
            CNT_Image.activate = false;
        }
        CN_Image.Update();
        EN_Image.Update();
        CNT_Image.Update();
    }
}
