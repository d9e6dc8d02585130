/*
 * Shows a white full-screen UI flash: Flash sets alpha to 0.5, and Update fades it toward zero,
 * tinting the Image with it and disabling the Image once alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFlash : MonoBehaviour
{
    Image myIMG;
    private static CameraFlash _instance;
    float alpha;
    readonly float ALPHA_MAX = 0.5f;
    float alphaSp = 1.5f;//alpha減少的速度

    void Start()
    {
        myIMG = GetComponent<Image>();
    }

    public static CameraFlash instance
    {
        get
        {
            // Lazy lookup, so callers can reach the scene's flash before it is cached.
            if (_instance == null) 
            {
                _instance = FindObjectOfType<CameraFlash>();
            }
            return _instance;
        }
    }

    void Update()
    {
        if (alpha <= 0)
        {
            myIMG.enabled = false;
        }
        else
        {
            myIMG.enabled = true;
            Utility.Approach(ref alpha, 0, alphaSp / Time.timeScale);
            myIMG.color = new Color(1, 1, 1, alpha);
        }
    }

    public void Flash()
    {
        alpha = ALPHA_MAX;
    }
}
