/*
 * Runs a flying hint as a state machine. In NONE it waits until the player has stayed low and not
 * elevating for long enough in stage I, then shows a tappable icon (ICON). Tapping it calls
 * ClickToText to switch to a text hint (TEXT). FINISHED is entered after enough time spent
 * elevating, or from stage II on. It fades both elements and then destroys the object. Both alphas
 * are multiplied by a pulse of 0.2 to 0.8, which drops to 0 while paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyHintManager : MonoBehaviour
{
    enum STATE
    {
        NONE,
        ICON,
        TEXT,
        FINISHED
    }

    [SerializeField]
    Image iconIMG;
    [SerializeField]
    CanvasGroup TextIMG;
    [SerializeField]
    Image touchAreaIMG;

    float iconAlpha;
    float textAlpha;

    Transform aTr;

    readonly float FLY_MIN_HEIGHT = 60;

    /// <summary>
    /// Serialized so the timers and state can be watched in the inspector.
    /// </summary>
    [SerializeField]
    float elevatingTimer;
    float ELEVATING_DISABLE_TIME = 10;

    float ShowTextMinTime = 5f;

    float alphaMode { get { if (GameController.isPause) { return 0; } return Mathf.Sin(Time.time * 2) * 0.3f + 0.5f; } }

    [SerializeField]
    STATE myState;

    [SerializeField]
    float noFlyingTimer;

    float NO_FLY_TRIGGER_HINT_TIME = 30;


    // Use this for initialization
    void Start()
    {
        aTr = Utility.GetATr();
    }

    // Update is called once per frame
    void Update()
    {
        // These exit checks run before the switch on every frame, from any state except FINISHED.
        if (myState != STATE.FINISHED)
        {
            if (CharacterManager.instance.Elevating())
            {
                // Elevation time adds up across the hint. When not elevating, the timer eases back
                // toward 0 instead of resetting, so short breaks cost only part of it.
                elevatingTimer += Time.deltaTime;

                if (elevatingTimer > ELEVATING_DISABLE_TIME)
                {
                    myState = STATE.FINISHED;
                }
            }
            else
            {
                Utility.Approach(ref elevatingTimer, 0, 1f);
            }

            if (CharacterManager.gameStage >= CharacterManager.STAGE.II)
            {
                myState = STATE.FINISHED;
            }
        }

        switch (myState)
        {
            case STATE.NONE:

                if (aTr.position.z < FLY_MIN_HEIGHT && CharacterManager.gameStage == CharacterManager.STAGE.I)
                {
                    if(!CharacterManager.instance.Elevating())
                        noFlyingTimer += Time.deltaTime;
                    
                    if (noFlyingTimer > NO_FLY_TRIGGER_HINT_TIME)
                    {
                        myState = STATE.ICON;
                    }
                }
                else
                {
                    Utility.Approach(ref noFlyingTimer, 0, 1f);
                }
                
                iconAlpha = 0;
                textAlpha = 0;
                break;

            case STATE.ICON:
                // While the player is high the icon fades out but the state stays ICON, so the
                // icon returns when they drop back below 60.
                if (aTr.position.z > FLY_MIN_HEIGHT)
                {
                    Utility.Approach(ref iconAlpha, 0, 1f);
                }
                else
                {
                    Utility.Approach(ref iconAlpha, 1, 1f);
                }

                Utility.Approach(ref textAlpha, 0, 1f);
                break;

            case STATE.TEXT:
                Utility.Approach(ref iconAlpha, 0, 1f);

                // The text stays up for at least 5 seconds, and also for as long as the player
                // remains low. Once both conditions pass, it fades slowly with step 0.2.
                if (aTr.position.z > FLY_MIN_HEIGHT && ShowTextMinTime <= 0)
                {
                    Utility.Approach(ref textAlpha, 0, 0.2f);
                }
                else
                {
                    ShowTextMinTime -= Time.deltaTime;
                    Utility.Approach(ref textAlpha, 1, 1f);
                }
                break;

            case STATE.FINISHED:
                Utility.Approach(ref iconAlpha, 0, 1f);
                Utility.Approach(ref textAlpha, 0, 0.2f);

                if (iconAlpha == 0 && textAlpha == 0)
                {
                    Destroy(gameObject);
                }
                break;
        }

        // The touch area catches taps only while the icon has any alpha. Otherwise taps pass
        // through to what lies beneath.
        if (iconAlpha == 0)
            touchAreaIMG.raycastTarget = false;
        else
            touchAreaIMG.raycastTarget = true;

        Utility.SetAlpha(ref iconIMG, iconAlpha * alphaMode);
        TextIMG.alpha = textAlpha * alphaMode;
    }

    /// <summary>
    /// Moves to TEXT only from ICON and only while the icon is at least partly visible, so taps
    /// during its fade-out still count.
    /// </summary>
    public void ClickToText()
    {
        if (myState == STATE.ICON && iconAlpha > 0)
        {
            myState = STATE.TEXT;
        }
    }
}
