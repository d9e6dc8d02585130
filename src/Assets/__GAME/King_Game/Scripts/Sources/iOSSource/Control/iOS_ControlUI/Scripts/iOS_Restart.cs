/*
 * A button that loads the title screen through LoadLevelTransition when pressed.
 */
using UnityEngine;

public class iOS_Restart : iOS_Button
{
    public override void PressedButtonEffect()
    {
        LoadLevelTransition.LoadLevel(LevelIndex.TITLE_SCREEN);
    }
}
