/*
 * Base class for the touch control widgets. Each frame it decides whether the controls should show
 * (isShowing) and eases myColor toward a colour chosen by game stage. Subclasses read both values
 * and extend setup through AwakeMore. The controls stay hidden until the screen has no touches and
 * the character is grounded. After that, in refresh mode, they stay visible until both left and
 * right input have been seen and minShowTime has run out. Later, visibility follows the height of
 * bTr: they hide above DISAPEAR_HEIGHT and come back after time spent below REAPEAR_HEIGHT.
 */
using UnityEngine;

public class iOS_ControlUIParent : MonoBehaviour
{
    protected readonly float REAPEAR_COLD_DOWN = 15;

    [SerializeField]
    protected bool is2P = false;

    /// <summary>
    /// Static flag shared by every instance. Whichever instance updates first consumes it and
    /// refreshes all of them.
    /// </summary>
    private static bool refreshAll = false;

    /// <summary>
    /// Starts at 0, so if refresh mode ends while bTr is already below REAPEAR_HEIGHT, the controls
    /// show on the next frame.
    /// </summary>
    protected float disapearingTimer;
    protected bool refresh = true;

    protected virtual float DISAPEAR_HEIGHT { get { return 350; } }
    protected virtual float REAPEAR_HEIGHT { get { return 50; } }

    protected float minShowTime = 5f;

    public virtual float MIN_SHOW_TIME { get { return 5f; } }
    protected bool enable = true;

    private Transform bTr;

    protected bool hasInputRight = false;
    protected bool hasInputLeft = false;

    protected bool isShowing = false;
    protected bool activated = false;

    protected Camera cam;
    protected Transform myTr;

    protected Color myColor = Color.white;

    public static void RefresAllUI()
    {
        // Once the end stage has reached LIGHTENED, refresh requests are ignored so the controls
        // are not forced back on.
        if (CharacterManager.gameStage == CharacterManager.STAGE.END && CharacterManager.endState >= CharacterManager.EndState.LIGHTENED)
            return;

        refreshAll = true;
    }

    /// <summary>
    /// Puts this control back into refresh mode. The player must again press both directions and
    /// wait out MIN_SHOW_TIME before it can hide.
    /// </summary>
    public void RefreshUI()
    {
        refresh = true;
        minShowTime = MIN_SHOW_TIME;

        hasInputLeft = false;
        hasInputRight = false;
    }

    protected bool InputRight()
    {
        if (is2P)
            return CharacterManager.InputRight2P();
        else
            return CharacterManager.InputRight();
    }

    protected bool InputLeft()
    {
        if (is2P)
            return CharacterManager.InputLeft2P();
        else
            return CharacterManager.InputLeft();
    }

    // setting Colors
    Color colorSet
    {
        get
        {
            switch (CharacterManager.gameStage)
            {
                case CharacterManager.STAGE.PRE:
                case CharacterManager.STAGE.ATTEMPT:
                    return Color.cyan;

                case CharacterManager.STAGE.I:
                    return Color.cyan;

                case CharacterManager.STAGE.II:
                    return Color.cyan;

                case CharacterManager.STAGE.III:
                    return new Color(1, 0.8f, 0.5f);

                case CharacterManager.STAGE.IV:
                    return Color.cyan;

                case CharacterManager.STAGE.V:
                    return Color.white;

                case CharacterManager.STAGE.VI:
                case CharacterManager.STAGE.END:
                    return new Color(0.3f, 0.7f, 1);

                default:
                    return Color.cyan;
            }
        }
    }

    protected virtual void Update()
    {
        // Refresh mode also ends here, so after LIGHTENED visibility is decided only by height.
        if (CharacterManager.endState >= CharacterManager.EndState.LIGHTENED && refresh)
            refresh = false;

        if (refreshAll)
        {
            refreshAll = false;

            iOS_ControlUIParent[] cuis = FindObjectsOfType<iOS_ControlUIParent>();

            for (int i = 0; i < cuis.Length; i++)
                cuis[i].RefreshUI();
        }

        if (isShowing)
            myColor = Color.Lerp(myColor, colorSet, 1 * Time.deltaTime);

        if (!activated)
        {
            isShowing = false;

            if (Input.touchCount == 0 && CharacterManager.reachGround)
                activated = true;
        }
        else
        {
            if (refresh)
            {
                isShowing = true;

                if (!hasInputLeft && InputLeft())
                {
                    hasInputLeft = true;
                }

                if (!hasInputRight && InputRight())
                {
                    hasInputRight = true;
                }

                if (hasInputLeft && hasInputRight)
                {
                    // minShowTime counts down only after both directions have been seen, so the
                    // time a player spends finding the second input is not counted.
                    if (minShowTime > 0f)
                    {
                        minShowTime -= Time.deltaTime;
                    }
                    else
                    {
                        refresh = false;
                    }
                }
            }
            else
            {
                // Example: after hiding above 350 the timer is set to 15. Once bTr drops below 50,
                // about 15 seconds spent below that height make the controls show again. Time
                // spent between 50 and 350 pushes the timer back toward 15.
                if (bTr.position.z < REAPEAR_HEIGHT)
                {
                    disapearingTimer -= Time.deltaTime;
                }
                else
                    Utility.Approach(ref disapearingTimer, REAPEAR_COLD_DOWN, 1);

                if (disapearingTimer <= 0)
                    isShowing = true;

                if (isShowing)
                {
                    // Once shown, the controls stay visible until bTr rises above DISAPEAR_HEIGHT.
                    // Nothing else in this branch clears isShowing.
                    if (bTr.position.z > DISAPEAR_HEIGHT)
                    {
                        isShowing = false;
                        disapearingTimer = REAPEAR_COLD_DOWN;
                    }
                }
            }
        }
    }

    protected float pauseAlphaMod
    {
        get
        {
            if (GameController.isPause)
                return 0;
            else
                return 1;
        }
    }
   
    /// <summary>
    /// Caches the main camera and bTr before any Update runs, then runs the AwakeMore hook so
    /// subclasses can add setup without replacing this method.
    /// </summary>
    void Awake()
    {
        myTr = transform;
        cam = Camera.main;

        bTr = Utility.GetBTr();

        AwakeMore();
    }

    public virtual void AwakeMore() { }
}
