/*
 * Shows a pulsing hint on the menu once two-player mode is unlocked, until a saved flag marks it
 * done. Update re-derives enable each frame from the saved data, fades and pulses a CanvasGroup,
 * and sets the flag once the menu reaches the players page or later. OnClick sets it too and
 * advances the menu with two players preselected.
 */
using UnityEngine;
using UnityEngine.UI;

public class TwoPlayerUnlockHint : MonoBehaviour
{
    private float alpha = 0f;
    private float sinAlpha = 0f;
    [SerializeField] private Image myIMG;
    private CanvasGroup myCanvasGroup;
    private float waveT = 0f;
    private float waveA = 0.3f;
    private float waveW = 3f;
    private bool enable = false;

    private void Start()
    {

    }

    void Awake()
    {
        myCanvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if (SaveAndLoad.instance.gameData.twoPlayersUnlocked
             && !SaveAndLoad.instance.gameData.twoplayersUnlockHintShownDone)
        {
            enable = true;
        }
        else
        {
            enable = false;
        }

        if (enable && iOSMenuManager.instance.currentPage != iOSMenuManager.PAGE.BACK)
        {
            // Base alpha heads to 0.5 while the sine adds ±0.3, so once settled the group's alpha
            // swings between 0.2 and 0.8.
            Utility.Approach(ref alpha, 0.5f, 1);
            waveT += Time.deltaTime;
            sinAlpha = Mathf.Sin(waveT * waveW) * waveA;
            myCanvasGroup.interactable = true;
            myCanvasGroup.blocksRaycasts = true;

            // Compares PAGE values numerically; after the save, enable is false on the next frame,
            // so this saves once.
            if (iOSMenuManager.instance.currentPage >= iOSMenuManager.PAGE.PLAYERS)
            {
                HintShownDone();
            }
        }
        else
        {
            // On the BACK page the hint fades out; once it no longer applies it disappears at
            // once.
            if (enable)
            {
                Utility.Approach(ref alpha, 0, 2);
                Utility.Approach(ref sinAlpha, 0, 2);
            }
            else
            {
                alpha = 0f;
                sinAlpha = 0f;
            }
            myCanvasGroup.interactable = false;
            myCanvasGroup.blocksRaycasts = false;
        }

        if (sinAlpha + alpha > 0)
        {
            myIMG.enabled = true;
            myCanvasGroup.alpha = sinAlpha + alpha;
        }
        else
        {
            myIMG.enabled = false;
        }
    }

    public void OnClick()
    {
        if (enable && iOSMenuManager.instance.currentPage != iOSMenuManager.PAGE.BACK)
        {
            HintShownDone();
            iOSMenuManager.instance.PreselectTwoPlayers();
            iOSMenuManager.instance.NextPage();
            MenuAudioManager.instance.ObjStart.Play();
        }
    }

    private void HintShownDone()
    {
        SaveAndLoad.instance.gameData.twoplayersUnlockHintShownDone = true;
        SaveAndLoad.instance.Save();
    }
}
