using System;
using UnityEngine.SceneManagement;
using UnityEngine;


public class GameLaunch : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("game: init sdk");
        AndroidPermissionCheck.init();
#if UNITY_ANDROID
        AndroidPermissionCheck.getPermissionsStateWrite(null);
#endif

        if (GetChannel() != "Unknown")
        {
            TapDB.onStart("YOUR_TAPDB_APP_ID", GetChannel(), string.Empty, false);
            TapDB.setUser(GetUniqueID(), TGTUserType.TGTTypeAnonymous, TGTUserSex.TGTSexUnknown, 0, SystemInfo.deviceName);
        }
    }

    private void Update()
    {
    }

    //Get channel id said in Application id
    static public string GetChannel()
    {
        string id = Application.bundleIdentifier;
        switch (id)
        {
            case "soltador.geminimes.gemini":
                return "TapTap";
            case "com.xd.gemini.google":
                return "Google";
            default:
                return "Unknown";
        }

    }

    static public string GetUniqueID()
    {
        if (PlayerPrefs.HasKey("uuid") == true)
        {
            return PlayerPrefs.GetString("uuid");
        }
        else
        {
            Guid uuid = Guid.NewGuid();
            string id = uuid.ToString("D");
            PlayerPrefs.SetString("uuid", id);
            return id;
        }


    }
}
