/*
 * Draws a joystick knob over a base image. Both are tinted with myColor and faded by the base
 * class's isShowing, and the base is drawn at half the knob's alpha. The knob eases sideways to
 * show the current left or right input.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOS_JoystickUI : iOS_ControlUIParent
{
    [SerializeField]
    Image joystickIMG;

    [SerializeField]
    Image baseIMG;

    Transform joystickTr;
    float alpha;

    bool learned;
    float alphaMax = 1;

    /// <summary>
    /// The base image always gets half the knob's alpha. For example, a knob alpha of 0.8 gives the
    /// base 0.4.
    /// </summary>
    float baseAlphaMod = 0.5f;

    float lerpSp = 10f;

    float xOffSet = 30f;

    bool isRendering = true;

    public override void AwakeMore()
    {
        joystickTr = joystickIMG.transform;
    }

    void Start()
    {
        // Alpha is still 0 here, so both images start transparent.
        joystickIMG.color = new Color(myColor.r, myColor.g, myColor.b, alpha);
        baseIMG.color = new Color(myColor.r, myColor.g, myColor.b, alpha * baseAlphaMod);
    }

    protected override void Update()
    {
        base.Update();

        SpriteUpdate();
        UpdateJoystickPos();
    }

    void SpriteUpdate()
    {
        // The fade-in step is 1 and the fade-out step is 0.1, so the joystick appears faster than
        // it disappears.
        if (isShowing)
            Utility.Approach(ref alpha, alphaMax, 1);
        else
            Utility.Approach(ref alpha, 0, 0.1f);
        
        joystickIMG.color = new Color(myColor.r, myColor.g, myColor.b, alpha);
        baseIMG.color = new Color(myColor.r, myColor.g, myColor.b, alpha * baseAlphaMod);

        // isRendering makes the Image components toggle only when alpha crosses 0, not every
        // frame. Fully faded images are disabled rather than drawn at alpha 0.
        if (isRendering && alpha <= 0)
        {
            isRendering = false;
            
            joystickIMG.enabled = false;
            baseIMG.enabled = false;
        }

        if (!isRendering && alpha > 0)
        {
            isRendering = true;

            joystickIMG.enabled = true;
            baseIMG.enabled = true;
        }
    }

    /// <summary>
    /// Left input wins when both directions report true. The knob moves toward x = -30 for left,
    /// +30 for right, or 0 with no input. With lerpSp 10 at 60 fps, each frame covers about a sixth
    /// of the remaining distance.
    /// </summary>
    void UpdateJoystickPos()
    {
        if (!is2P)
        {
            if (CharacterManager.InputLeft())
            {
                joystickTr.localPosition = Vector3.Lerp(joystickTr.localPosition,
                                                        new Vector3(-xOffSet, 0, 0),
                                                        lerpSp * Time.deltaTime);
            }
            else if (CharacterManager.InputRight())
            {
                joystickTr.localPosition = Vector3.Lerp(joystickTr.localPosition,
                                                        new Vector3(xOffSet, 0, 0),
                                                        lerpSp * Time.deltaTime);
            }
            else
            {
                joystickTr.localPosition = Vector3.Lerp(joystickTr.localPosition,
                                                        new Vector3(0, 0, 0),
                                                        lerpSp * Time.deltaTime);
            }
        }
        else
        {
            // Same as above but reads the second player's inputs.
            if (CharacterManager.InputLeft2P())
            {
                joystickTr.localPosition = Vector3.Lerp(joystickTr.localPosition,
                                                        new Vector3(-xOffSet, 0, 0),
                                                        lerpSp * Time.deltaTime);
            }
            else if (CharacterManager.InputRight2P())
            {
                joystickTr.localPosition = Vector3.Lerp(joystickTr.localPosition,
                                                        new Vector3(xOffSet, 0, 0),
                                                        lerpSp * Time.deltaTime);
            }
            else
            {
                joystickTr.localPosition = Vector3.Lerp(joystickTr.localPosition,
                                                        new Vector3(0, 0, 0),
                                                        lerpSp * Time.deltaTime);
            }
        }
    }
}
