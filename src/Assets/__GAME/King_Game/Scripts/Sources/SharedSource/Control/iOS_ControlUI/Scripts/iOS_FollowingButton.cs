/*
 * One directional button image, left or right by isLeft, layered on the base visibility logic. Its
 * alpha is alphaMax × alphaMod. alphaMod follows isShowing, rising with step 1 and falling with
 * step 0.1. alphaMax goes to full while the button's direction is pressed and to 0.5 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOS_FollowingButton : iOS_ControlUIParent
{
    private enum STATE
    {
        TO_NONE,
        NONE,
        TO_WAVE,
        WAVE,
        TO_FULL,
        FULL
    }

    Image myIMG;


    float alphaAdSp = 1f;
    float alphaDeSp = 0.1f;

    float alphaMax;
    float alphaMod;

    float A = 0.2f;
    float alphaBase = 0.3f;

    float w = 4f;

    float alphaToWaveRatio;

    float wavingAlpha;

    float darkAplah = 0.5f;
    float fullAlpha = 1f;
    float veryDarkAlpha = 0.2f;

    [SerializeField]
    bool isLeft;

    STATE myState = STATE.NONE;

    Vector3 originalLocalPos;

    float FULL_TIME = 0.3f;

    float fullTimer;

    /// <summary>
    /// Hides at a lower height than the base class's 350.
    /// </summary>
    protected override float DISAPEAR_HEIGHT
    {
        get
        {
            return 180;
        }
    }

    public override float MIN_SHOW_TIME
    {
        get
        {
            // In single-player the minimum show time is 0, so refresh mode ends as soon as both
            // directions have been pressed.
            if (CharacterManager.twoPlayerMod)
                return base.MIN_SHOW_TIME;
            else
                return 0;
        }
    }

    public override void AwakeMore()
    {
        myIMG = GetComponent<Image>();
        // alphaMax is still 0 here, so the image starts invisible.
        Utility.SetAlpha(ref myIMG, alphaMax);

        originalLocalPos = myTr.localPosition;
    }

    void Start()
    {
        // Overrides the base field's initial 5 with this class's MIN_SHOW_TIME.
        minShowTime = MIN_SHOW_TIME;
    }

    protected override void Update()
    {
        base.Update();
        
        UpdateSprite();
    }

    void UpdateSprite()
    {
        if (isShowing)
            Utility.Approach(ref alphaMod, 1, alphaAdSp);
        else
            Utility.Approach(ref alphaMod, 0, alphaDeSp);

        if (PressTheButton())
            Utility.Approach(ref alphaMax, fullAlpha, alphaAdSp);
        else
            Utility.Approach(ref alphaMax, darkAplah, alphaAdSp);
            
        myIMG.color = new Color(myColor.r, myColor.g, myColor.b, alphaMax * alphaMod);
    }

    /// <summary>
    /// Reports a press only after the base class has activated the controls, and only in this
    /// button's own direction.
    /// </summary>
    bool PressTheButton()
    {
        if (is2P)
        {
            return activated && ((isLeft && CharacterManager.InputLeft2P())
                                 || (!isLeft && CharacterManager.InputRight2P()));
        }
        else
        {
            return activated && ((isLeft && CharacterManager.InputLeft())
                                 || (!isLeft && CharacterManager.InputRight()));
        }
    }
}
