/*
 * A pause/continue button. It shows the continue texture while paused and the pause texture
 * otherwise, and toggles the pause state when pressed.
 */
using UnityEngine;


public class iOS_PauseAndContinue : iOS_Button
{
    [SerializeField]
    Texture2D pauseButton;

    [SerializeField]
    Texture2D continueButton;

    public override Texture2D currentTexture
    {
        get
        {
            // The texture is re-evaluated on every read, so it follows pause changes made
            // anywhere.
            if (GameController.isPause)
                return continueButton;
            else
                return pauseButton;
        }
    }

    public override void PressedButtonEffect()
    {
        GameController.ChangePuaseState();
    }
}
