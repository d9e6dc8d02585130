/*
 * Runs the in-game pause UI as a four-page state machine. Button handlers only set currentPage,
 * pausing or resuming through GameController. Update compares currentPage with oldPage and, on a
 * change, switches which panels are active. While paused in two-player mode it also fades the two
 * control-scheme buttons so the selected one is opaque. The class also saves or shares screenshots
 * rendered with a dedicated culling mask, toggles music, and rebuilds the control UI after a long
 * pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iOS_InGameMenu : MonoBehaviour
{
    public enum PAGE
    {
        GAME,
        PAUSE_MENU,
        SCREEN_SHOT,
        QUIT_CONFIRM
    };

    /// <summary>
    /// Alpha given to whichever control-scheme button is not the current scheme.
    /// </summary>
    private const float controlUnselectedAlpha = 0.5f;
    float hugeAlpha = 1f;
    float sideAlpha = 1f;

    [SerializeField]
    private GameObject inGameMenu;
    [SerializeField]
    private GameObject pauseButton;
    [SerializeField]
    private GameObject puasePage;
    [SerializeField]
    private GameObject darkBackground;
    [SerializeField]
    private GameObject screenShotPage;
    [SerializeField]
    private GameObject quitConfirmPage;
    /// <summary>
    /// currentPage is the page asked for and oldPage the one whose panels are applied, so panels
    /// are switched once per change rather than every frame.
    /// </summary>
    private PAGE currentPage = PAGE.GAME;
    private PAGE oldPage = PAGE.GAME;

    //controlscheme
    [SerializeField]
    private Image hugeIMG;
    [SerializeField]
    private Image sideIMG;

    private AndroidPermissionCheck apc;
    /// <summary>
    /// Seconds spent off the GAME page; resuming after more than 60 of them rebuilds the control
    /// UI.
    /// </summary>
    private readonly float CONTROL_UI_REAPEAR_TIME = 60f;//多長時間會重新出現控制項
    private float controlUIReapearTimer;
    private bool fromCamShortCut = false;

    //other
    private static iOS_InGameMenu _instance;
    public static iOS_InGameMenu instance 
    {
        get 
        {
            if (_instance == null) 
            {
                _instance = FindObjectOfType<iOS_InGameMenu>();
            }
            return _instance;
        }
    }

    void Start()
    {
        // Keeps the camera's normal culling mask so FullScreenImage can restore it after rendering
        // with screenshotLayer.
        originalLayer = Utility.cam.cullingMask;
        GamePageActiveSet();
        _instance = this;
    }

    void GamePageActiveSet()
    {
        pauseButton.SetActive(true);
        inGameMenu.SetActive(false);
        puasePage.SetActive(false);
        darkBackground.SetActive(false);
        screenShotPage.SetActive(false);
        quitConfirmPage.SetActive(false);
    }

    void Update()
    {
        // Unscaled time keeps this timer running even when the time scale is zero.
        if (currentPage == PAGE.GAME)
            controlUIReapearTimer = 0;
        else
            controlUIReapearTimer += Time.unscaledDeltaTime;

        switch (currentPage)
        {
            case PAGE.GAME:
                if (oldPage != currentPage)
                {
                    oldPage = currentPage;
                    GamePageActiveSet();
                }
                break;
            case PAGE.PAUSE_MENU:
                if (oldPage != currentPage)
                {
                    oldPage = currentPage;
                    pauseButton.SetActive(false);
                    inGameMenu.SetActive(true);
                    puasePage.SetActive(true);
                    darkBackground.SetActive(true);
                    screenShotPage.SetActive(false);
                    quitConfirmPage.SetActive(false);

                    // In one-player mode both scheme buttons are hidden; otherwise they start at
                    // their final alphas, the unselected one at 0.5.
                    if (!CharacterManager.twoPlayerMod)
                    {
                        hugeIMG.gameObject.SetActive(false);
                        sideIMG.gameObject.SetActive(false);
                    }
                    else
                    {
                        hugeIMG.gameObject.SetActive(true);
                        sideIMG.gameObject.SetActive(true);

                        // JOYSTICK is the scheme SideMode selects, so the side button is opaque
                        // and the huge button dimmed.
                        if (CharacterManager.iOSControlScheme == CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK)
                        {
                            hugeAlpha = controlUnselectedAlpha;
                            sideAlpha = 1f;
                        }
                        else
                        {
                            hugeAlpha = 1f;
                            sideAlpha = controlUnselectedAlpha;
                        }
                    }
                }

                // Runs on every paused frame, so tapping HugeMode or SideMode crossfades the two
                // buttons toward their new alphas.
                if (CharacterManager.twoPlayerMod)
                {
                    if (CharacterManager.iOSControlScheme == CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK)
                    {
                        Utility.Approach(ref hugeAlpha, controlUnselectedAlpha, (1f / Time.timeScale));
                        Utility.Approach(ref sideAlpha, 1f, (1f / Time.timeScale));
                    }
                    else
                    {
                        Utility.Approach(ref hugeAlpha, 1f, (1f / Time.timeScale));
                        Utility.Approach(ref sideAlpha, controlUnselectedAlpha, (1f / Time.timeScale));
                    }

                    hugeIMG.color = new Color(1f, 1f, 1f, hugeAlpha);
                    sideIMG.color = new Color(1f, 1f, 1f, sideAlpha);
                }
                break;
            case PAGE.SCREEN_SHOT:
                if (oldPage != currentPage)
                {
                    oldPage = currentPage;
                    pauseButton.SetActive(false);
                    inGameMenu.SetActive(true);
                    puasePage.SetActive(false);
                    darkBackground.SetActive(false);
                    screenShotPage.SetActive(true);
                    quitConfirmPage.SetActive(false);
                }
                break;
            case PAGE.QUIT_CONFIRM:
                if (oldPage != currentPage)
                {
                    oldPage = currentPage;
                    pauseButton.SetActive(false);
                    inGameMenu.SetActive(true);
                    puasePage.SetActive(false);
                    darkBackground.SetActive(true);
                    screenShotPage.SetActive(false);
                    quitConfirmPage.SetActive(true);
                }
                break;
        }
    }

    //control scheme
    public void HugeMode()
    {
        // Acts only on a real change, so tapping the already selected scheme does not rebuild the
        // control UI.
        if (CharacterManager.iOSControlScheme != CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT)
        {
            CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT;
            iOS_ControlUIParent.RefresAllUI();
        }
    }

    public void SideMode()
    {
        if (CharacterManager.iOSControlScheme != CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK)
        {
            CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK;
            iOS_ControlUIParent.RefresAllUI();
        }
    }

    //other
    public void ChangePauseState()
    {
        // Single toggle for the pause button, choosing a direction from GameController.isPause.
        if (GameController.isPause)
        {
            ToUnpuase();
        }
        else
        {
            ToPause();
        }
    }

    public void ToPause()
    {
        currentPage = PAGE.PAUSE_MENU;
        GameController.ToPause();
    }

    public void ToUnpuase()
    {
        currentPage = PAGE.GAME;
        // The control UI is rebuilt only when the pause lasted more than 60 unscaled seconds.
        if (controlUIReapearTimer > CONTROL_UI_REAPEAR_TIME)
        {
            iOS_ControlUIParent.RefresAllUI();
        }
        GameController.ToUnpuase();
    }
    public void Quit()//Quit
    {
        LoadLevelTransition.LoadLevel(LevelIndex.TITLE_SCREEN);
    }

    /// <summary>
    /// The page switch happens inside the write-permission callback, so the screenshot page opens
    /// only when AndroidPermissionCheck invokes it; isPhoto is raised before the request and
    /// cleared in the callback.
    /// </summary>
    public void ToScreenShot(bool _fromCamShortCut = false)
    {
        AndroidPermissionCheck.init();

        AndroidPermissionCheck.isPhoto = true;
        AndroidPermissionCheck.getPermissionsStateWrite(() =>
            {
                fromCamShortCut = _fromCamShortCut;
                currentPage = PAGE.SCREEN_SHOT;
                AndroidPermissionCheck.isPhoto = false;
            });
    }
    public void ToConfirmQuitPage()
    {
        currentPage = PAGE.QUIT_CONFIRM;
    }
    public void ToPauseMenu()
    {
        currentPage = PAGE.PAUSE_MENU;
    }
    public void LeaveScreenshotPage()
    {
        ToPauseMenu();
    }

    public void SaveScreenshot()//Save到手機裡
    {
        StartCoroutine(SaveScreenshotProcess());
    }

    /// <summary>
    /// The capture coroutine waits for the end of this frame, while the one-frame yield delays
    /// leaving the page and flashing until the next frame, after the image is taken.
    /// </summary>
    IEnumerator SaveScreenshotProcess()
    {
        SaveImageAPI();
        yield return null;
        LeaveScreenshotPage();
        CameraFlash.instance.Flash();
    }

    void SaveImageAPI()
    {
        StartCoroutine(TakingFullScreenshot());
    }

    public void ShareScreenshot()//用IOSSocialManager分享，Native IOS
    {
        StartCoroutine(ShareScreenshotProcess());
    }

    /// <summary>
    /// Same ordering as the save process, with the image handed to the share sheet instead of
    /// written to disk.
    /// </summary>
    IEnumerator ShareScreenshotProcess()
    {
        ShareImageAPI();
        yield return null;
        LeaveScreenshotPage();
        CameraFlash.instance.Flash();
    }

    void ShareImageAPI()
    {
        StartCoroutine(ShareFullScreenshot());
    }

    IEnumerator TakingFullScreenshot()
    {
        // Waiting for the end of the frame lets rendering finish before pixels are read.
        yield return new WaitForEndOfFrame();

        // Calls methods on the current Android activity: getImageFolder supplies the folder and
        // insertImage registers the written file.
        AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("currentActivity");

        // The file name is the rounded count of seconds since the Unix epoch, taken in local time.
        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        double seconds = (System.DateTime.Now - startTime).TotalSeconds;
        string fileName = "gemini_" + seconds.ToString("F0") + ".png";
        string folderPath = context.Call<string>("getImageFolder");


        if (!System.IO.Directory.Exists(folderPath))
        {
            System.IO.Directory.CreateDirectory(folderPath);
        }

        string filePath = folderPath + "/" + fileName;
        Texture2D image = FullScreenImage();			
        System.IO.File.WriteAllBytes(filePath, image.EncodeToPNG());

        context.Call("insertImage", filePath, fileName);
        Debug.Log("SaveScreenShot: " + filePath);
    }

    IEnumerator ShareFullScreenshot()
    {
        yield return new WaitForEndOfFrame();
        IOSSocialManager.instance.ShareMedia(LocalizedText.shareScreenshotMessage, FullScreenImage());
    }

    Texture2D FullScreenImage()
    {
        int _WIDTH = Screen.width;
        int _HEIGHT = Screen.height;
        // Renders the camera once with only screenshotLayer visible, reads the full screen into a
        // new RGB24 texture, then puts the saved culling mask back.
        screenshotTexture2D = new Texture2D(_WIDTH, _HEIGHT, TextureFormat.RGB24, false);
        Utility.cam.cullingMask = screenshotLayer;
        Utility.cam.Render();
        screenshotTexture2D.ReadPixels(new Rect(0, 0, _WIDTH, _HEIGHT), 0, 0);
        screenshotTexture2D.Apply();
        Utility.cam.cullingMask = originalLayer;

        Resources.UnloadUnusedAssets();
        return screenshotTexture2D;
    }
    private static Texture2D screenshotTexture2D;
    [SerializeField]
    private LayerMask screenshotLayer;
    private LayerMask originalLayer;

    [SerializeField]
    private GameObject musicOn;
    [SerializeField]
    private GameObject musicOff;

    /// <summary>
    /// Flips musicPause: resuming music shows the musicOff object, and pausing it shows the musicOn
    /// object.
    /// </summary>
    public void TogMusic()//音樂開關
    {
        if (ListenerManager.musicPause)
        {
            ListenerManager.musicPause = false;
            musicOn.SetActive(false);
            musicOff.SetActive(true);
        }
        else
        {
            ListenerManager.musicPause = true;
            musicOn.SetActive(true);
            musicOff.SetActive(false);
        }
    }
}
