/*
 * Shows a pulsing camera hint icon when ShowCamIcon is called, keeps it up for a set time, then
 * fades it out and hides it. Update runs a small state machine on myState: TO_HINT arms the icon,
 * HINT fades it in and counts down, TO_NONE fades it out, and NONE and CAME_MENU do nothing.
 * Callers find the component through the lazily cached static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraAppear : MonoBehaviour
{
    [SerializeField]
    private STATE myState;
    /// <summary>
    /// TO_HINT lasts a single frame. Because calling ShowCamIcon again re-enters it, the 20 second
    /// timer restarts.
    /// </summary>
    enum STATE
    {
        NONE,
        TO_HINT,
        HINT,
        CAME_MENU,
        TO_NONE
    }

    readonly float HINT_SHOW_TIME = 20;
    float hintShowTimer;

    /// <summary>
    /// Gives a pulse between 0.2 and 0.8, since sin spans -1 to 1, 1 × 0.3 + 0.5 = 0.8 and -1 × 0.3
    /// + 0.5 = 0.2. It returns 0 while paused, so the icon vanishes during a pause without its fade
    /// state changing.
    /// </summary>
    private float alphaSinMod { get { if (GameController.isPause) { return 0; } return Mathf.Sin(Time.time * 2) * 0.3f + 0.5f; } }

    float camIconAlpha;
    [SerializeField]
    private Image camIconIMG;
    [SerializeField]
    private GameObject camIconGO;


    private static CameraAppear _instance;
    public static CameraAppear instance
    {
        get
        {
            // The lookup result is cached. If no CameraAppear exists in the scene this stays null
            // and the search runs again on every access.
            if (_instance == null)
            {
                _instance = FindObjectOfType<CameraAppear>();
            }

            return _instance;
        }
    }


    // Use this for initialization
    void Start()
    {
        // Applies the starting alpha of 0 so the icon cannot flash before it is first shown.
        Utility.SetAlpha(ref camIconIMG, camIconAlpha);
        camIconGO.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case STATE.NONE:
                break;

            case STATE.TO_HINT:
                camIconGO.SetActive(true);

                hintShowTimer = HINT_SHOW_TIME;
                myState = STATE.HINT;
                break;

            case STATE.HINT:
                Utility.Approach(ref camIconAlpha, 1, 1f);

                Utility.SetAlpha(ref camIconIMG, camIconAlpha * alphaSinMod);

                // The timer counts down in real seconds, so the hint stays up for about 20 seconds
                // before fading.
                if (hintShowTimer > 0)
                {
                    hintShowTimer -= Time.deltaTime;
                }
                else
                {
                    myState = STATE.TO_NONE;
                }
                break;

            case STATE.CAME_MENU:
                break;

            case STATE.TO_NONE:
                Utility.Approach(ref camIconAlpha, 0, 1f);

                Utility.SetAlpha(ref camIconIMG, camIconAlpha * alphaSinMod);

                // The icon hides only once Approach has brought camIconAlpha to exactly 0.
                if (camIconAlpha == 0)
                {
                    camIconGO.SetActive(false);
                    myState = STATE.NONE;
                }
                break;

        }
    }

    public void ShowCamIcon()
    {
        myState = STATE.TO_HINT;
    }

    /// <summary>
    /// Hides the icon at once with no fade, then hands off to the in-game menu in paused screenshot
    /// mode and parks the state in CAME_MENU, which Update leaves alone.
    /// </summary>
    void ToCamMenu()
    {
        camIconGO.SetActive(false);

        camIconAlpha = 0;
        Utility.SetAlpha(ref camIconIMG, camIconAlpha);

        iOS_InGameMenu.instance.ToPause();
        iOS_InGameMenu.instance.ToScreenShot(true);
        myState = STATE.CAME_MENU;
    }
}
