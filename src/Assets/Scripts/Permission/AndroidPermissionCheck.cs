/*
 * Bridges Unity and the Android activity to check and request the storage write permission, with
 * dialog text in the saved language. init fetches the current activity once and registers a
 * GeminiUnityListener proxy, through which Java reports request results. getPermissionsStateWrite
 * asks the activity for the state. When granted, it runs the stored callback; when refused, it
 * re-asks with an explanatory dialog. On DONTASK it shows the plain request the first time,
 * recorded in PlayerPrefs, and the don't-ask dialog after that. isPhoto switches most of these
 * dialogs to screenshot wording.
 */
using UnityEngine;
using System;

public class AndroidPermissionCheck : MonoBehaviour
{
    #region android side
    /// <summary>
    /// AndroidJavaProxy implements the Java interface with this name, so that interface must exist
    /// in the Android build.
    /// </summary>
    public static string JAVA_INTERFACE = "com.xd.gemini.google.GeminiUnityListener";
    private static string UNTIFY_CLASS = "com.unity3d.player.UnityPlayer";
    /// <summary>
    /// PlayerPrefs key recording that the plain first request has already been shown after a
    /// DONTASK result.
    /// </summary>
    private static string firstKey = "firstPermissionRequest";
    private static AndroidJavaClass unityClass;
    private static AndroidJavaObject activity;
    /// <summary>
    /// Read by every branch that picks a dialog: true selects the screenshot wording, false the
    /// save-data wording. It must be set before getPermissionsStateWrite or the listener runs.
    /// </summary>
    public static bool isPhoto = false;


    /// <summary>
    /// Integer codes returned by the activity. OK is 1, so CANCEL is 2 and DONTASK is 3. Any other
    /// value matches no case, and nothing happens.
    /// </summary>
    public enum PERMISSIONS_STATE
    {
        OK = 1,
        CANCEL,
        DONTASK
    }

    private static AndroidPermissionCheck mInstance;
    public static AndroidPermissionCheck Instance
    {
        get
        {
            return mInstance;
        }
    }


    private void Awake()
    {
        mInstance = this;
    }


    /// <summary>
    /// Java calls these methods by name after a request dialog closes. Success runs and clears the
    /// pending callback. Either failure re-prompts with the variant chosen by isPhoto, so each
    /// refusal leads to another dialog.
    /// </summary>
    public class GeminiUnityListener : AndroidJavaProxy
    {
        public GeminiUnityListener() : base(JAVA_INTERFACE) { }
        public void onRequestReadWriteSucceed()
        {
            if (_permissionsStateWriteCallBack != null)
            {
                UnityEngine.Debug.Log("得到授权 执行回调");
                // Cleared after running, so a registered callback fires at most once.
                _permissionsStateWriteCallBack();
                _permissionsStateWriteCallBack = null;
            }

        }
        public void onRequestReadWriteFailed_DontAsk()
        {
            if (isPhoto) AndroidPermissionCheck.requestPermissionsWriteAgainDontAskPhoto();
            else AndroidPermissionCheck.requestPermissionsWriteAgainDontAsk();
        }
        public void onRequestReadWriteFailed()
        {
            if (isPhoto) AndroidPermissionCheck.requestPermissionsWriteAgainPhoto();
            else AndroidPermissionCheck.requestPermissionsWriteAgain();
        }
    }


    /// <summary>
    /// Must run before the other methods. getPermissionsStateWrite returns early without it, and
    /// the request methods call activity directly. The null check makes repeat calls do nothing, so
    /// only one listener is registered.
    /// </summary>
    public static void init()
    {
        if (activity == null)
        {
            // currentActivity is the running Android activity. initAndroidPermissionCheck is a
            // method that activity must provide.
            activity = getUnityClass().GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("initAndroidPermissionCheck", new GeminiUnityListener());
        }

    }
    private static AndroidJavaClass getUnityClass()
    {
        if (unityClass == null)
        {
            unityClass = new AndroidJavaClass(UNTIFY_CLASS);
        }
        return unityClass;
    }
    /// <summary>
    /// The single pending callback, shared by getPermissionsStateWrite and the listener's success
    /// handler.
    /// </summary>
    private static Action _permissionsStateWriteCallBack;

    public static void getPermissionsStateWrite(Action callBack = null)
    {
        if (activity == null) return;

        // A new callback replaces any pending one, while a null argument keeps the earlier one, so
        // only the latest registered callback runs.
        if (callBack != null)
        {
            _permissionsStateWriteCallBack = callBack;

        }

        // Synchronous call into Java. The returned int is cast straight to PERMISSIONS_STATE.
        int _state = activity.Call<int>("getPermissionsStateWrite");
        PERMISSIONS_STATE state = (PERMISSIONS_STATE)_state;

        switch (state)
        {
            case PERMISSIONS_STATE.OK:
                if (_permissionsStateWriteCallBack != null)
                {
                    UnityEngine.Debug.Log("授权OK 执行回调");
                    _permissionsStateWriteCallBack();
                    _permissionsStateWriteCallBack = null;
                }
                break;
            case PERMISSIONS_STATE.CANCEL:
                if (isPhoto)
                {
                    requestPermissionsWriteAgainPhoto();
                }
                else
                {
                    requestPermissionsWriteAgain();
                }
                break;
            case PERMISSIONS_STATE.DONTASK:
                // Example: on the first DONTASK result the key is absent, so the plain request is
                // shown and the key is set to 1. Every later DONTASK result goes to the don't-ask
                // dialog.
                if (!PlayerPrefs.HasKey(firstKey))
                {
                    if (isPhoto)
                    {
                        requestPermissionsWritePhoto();
                    }
                    else
                    {
                        requestPermissionsWrite();
                    }
                    PlayerPrefs.SetInt(firstKey, 1);
                }
                else
                {
                    if (isPhoto)
                    {
                        requestPermissionsWriteAgainDontAskPhoto();
                    }
                    else
                    {
                        requestPermissionsWriteAgainDontAsk();
                    }
                }
                break;
        }
    }
    public static void requestPermissionsWrite()
    {
        string title = "许可权限请求";
        string describe = "存取资料：游戏需要将游戏资料存放在您的档案库中，方便让您顺利进行游戏。";
        // The defaults above are the CN text, which also serves any language outside the three
        // cases.
        switch (SaveAndLoad.instance.gameData.language)
        {
            case LANGUAGE.CN:
                title = "许可权限请求";
                describe = "存取资料：游戏需要将游戏资料存放在您的档案库中，方便让您顺利进行游戏。";
                break;
            case LANGUAGE.CNT:
                title = "許可權限請求";
                describe = "存取資料：遊戲需要將游戲資料存放在您的檔案庫中，方便讓您順利進行遊戲。";
                break;
            case LANGUAGE.EN:
                title = "Requested permissions";
                describe = "Storage: Required to save game data on your device.";
                break;

        }
        // Both plain request methods call the same Java method; only the strings differ.
        activity.Call("requestPermissionsWrite", title, describe);
    }
    public static void requestPermissionsWritePhoto()
    {
        string title = "许可权限请求";
        string describe = "是否允许Gemini查看并存储截图?";
        switch (SaveAndLoad.instance.gameData.language)
        {
            case LANGUAGE.CN:
                title = "许可权限请求";
                describe = "是否允许Gemini查看并存储截图?";
                break;
            case LANGUAGE.CNT:
                title = "許可權限請求";
                describe = "是否允許Gemini查看並存儲截圖?";
                break;
            case LANGUAGE.EN:
                title = "Requested permissions";
                describe = "Allow Gemini to view and storage screenshots? ";
                break;

        }
        activity.Call("requestPermissionsWrite", title, describe);
    }
    public static void requestPermissionsWriteAgain()
    {
        // The Again variants send a third string, positive, that the plain requests lack.
        string title = "权限设定";
        string describe = "因您拒绝我们读写您的存储空间，将影响游戏存档功能的正常运作，敬请谅解。";
        string positive = "开启权限";
        switch (SaveAndLoad.instance.gameData.language)
        {
            case LANGUAGE.CN:
                title = "权限设定";
                describe = "因您拒绝我们读写您的存储空间，将影响游戏存档功能的正常运作，敬请谅解。";
                positive = "开启权限";
                break;
            case LANGUAGE.CNT:
                title = "權限設定";
                describe = "因您拒絕我們讀寫您的存儲空間，將影響遊戲存檔功能的正常運作，敬請諒解。";
                positive = "開啟權限";
                break;
            case LANGUAGE.EN:
                title = "Permissions Setting";
                describe = "Data saving may not function property if the permission is denied. ";
                positive = "Allow Permission";
                break;

        }
        // Shared by the save-data and photo re-ask paths, which differ only in text.
        activity.Call("requestPermissionsWriteAgain", title, describe, positive);
    }
    public static void requestPermissionsWriteAgainPhoto()
    {
        string title = "权限设定";
        // Unlike the other request methods, the fallback description here is empty, so only the
        // three listed languages get a message.
        string describe = "";
        string positive = "开启权限";
        switch (SaveAndLoad.instance.gameData.language)
        {
            case LANGUAGE.CN:
                title = "权限设定";
                describe = "为了保存您的截图,请开启存储权限.";
                positive = "开启权限";
                break;
            case LANGUAGE.CNT:
                title = "權限設定";
                describe = "為了保存您的截圖,請開啟存儲權限.";
                positive = "開啟權限";
                break;
            case LANGUAGE.EN:
                title = "Permissions Setting";
                describe = "To save your photos, allow storage permission to take screenshots.";
                positive = "Allow Permission";
                break;

        }
        activity.Call("requestPermissionsWriteAgain", title, describe, positive);
    }
    public static void requestPermissionsWriteAgainDontAsk()
    {
        string title = "权限设定";
        string describe = "因您拒绝我们读写您的存储空间，将影响游戏存档功能的正常运作，敬请谅解。";
        string positive = "开启权限";
        switch (SaveAndLoad.instance.gameData.language)
        {
            case LANGUAGE.CN:
                title = "权限设定";
                describe = "因您拒绝我们读写您的存储空间，将影响游戏存档功能的正常运作，敬请谅解。";
                positive = "开启权限";
                break;
            case LANGUAGE.CNT:
                title = "權限設定";
                describe = "因您拒絕我們讀寫您的存儲空間，將影響遊戲存檔功能的正常運作，敬請諒解。";
                positive = "開啟權限";
                break;
            case LANGUAGE.EN:
                title = "Permissions Setting";
                describe = "Data saving may not function property if the permission is denied. ";
                positive = "Allow Permission";
                break;

        }
        // The don't-ask path calls a separate Java method from the plain re-ask, with the same
        // three-string shape.
        activity.Call("requestPermissionsWriteAgainDontAsk", title, describe, positive);
    }
    /// <summary>
    /// Its texts are the save-data wording used by requestPermissionsWriteAgainDontAsk, so isPhoto
    /// changes nothing visible on this path.
    /// </summary>
    public static void requestPermissionsWriteAgainDontAskPhoto()
    {
        string title = "权限设定";
        string describe = "因您拒绝我们读写您的存储空间，将影响游戏存档功能的正常运作，敬请谅解。";
        string positive = "开启权限";
        switch (SaveAndLoad.instance.gameData.language)
        {
            case LANGUAGE.CN:
                title = "权限设定";
                describe = "因您拒绝我们读写您的存储空间，将影响游戏存档功能的正常运作，敬请谅解。";
                positive = "开启权限";
                break;
            case LANGUAGE.CNT:
                title = "權限設定";
                describe = "因您拒絕我們讀寫您的存儲空間，將影響遊戲存檔功能的正常運作，敬請諒解。";
                positive = "開啟權限";
                break;
            case LANGUAGE.EN:
                title = "Permissions Setting";
                describe = "Data saving may not function property if the permission is denied. ";
                positive = "Allow Permission";
                break;

        }
        activity.Call("requestPermissionsWriteAgainDontAsk", title, describe, positive);

    }
    #endregion

}
