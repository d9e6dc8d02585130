/*
 * Supplies the screenshot share message: the Chinese text when the saved language is CN, and the
 * English text for every other language, including CNT.
 */
using UnityEngine;

public class LocalizedText : MonoBehaviour
{
    #region Share Screenshot Message

    public static string shareScreenshotMessage
    {
        get
        {
            if (SaveAndLoad.instance.gameData.language == LANGUAGE.CN)
            {
                return "《双子》，两颗星星的诗意之旅 http://poeticjourney.example";
            }
            else
            {
                return "A poetic journey of two stars. #GeminiTheGame http://poeticjourney.example";
            }
        }
    }

    #endregion
}
