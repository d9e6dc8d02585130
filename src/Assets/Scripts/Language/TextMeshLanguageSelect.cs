/*
 * Selects among MeshRenderer children named CN, CNT and EN. While this object's own MeshRenderer
 * is enabled, only the child for the saved language renders; while it is disabled, none do. No
 * color is copied from this object. The setting is re-read every frame, so switching language
 * takes effect on the next frame.
 */
using UnityEngine;

// 是使用TetMesh的物件選擇語言使用
public class TextMeshLanguageSelect : MonoBehaviour
{

    private Transform myTr;
    private MeshRenderer CN_Image;
    private MeshRenderer CNT_Image;
    private MeshRenderer EN_Image;
    private MeshRenderer myImage;

    // Use this for initialization
    void Start()
    {
        myTr = GetComponent<Transform>();
        myImage = GetComponent<MeshRenderer>();
        // Each named child needs a MeshRenderer, because Update writes to all three without null
        // checks.
        CN_Image = myTr.Find("CN").GetComponent<MeshRenderer>();
        CNT_Image = myTr.Find("CNT").GetComponent<MeshRenderer>();
        EN_Image = myTr.Find("EN").GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (myImage.enabled)
        {
            switch (SaveAndLoad.instance.gameData.language)
            {
                case LANGUAGE.CN:
                    CN_Image.enabled = true;
                    CNT_Image.enabled = false;
                    EN_Image.enabled = false;
                    break;
                case LANGUAGE.CNT:
                    CN_Image.enabled = false;
                    CNT_Image.enabled = true;
                    EN_Image.enabled = false;
                    break;
                case LANGUAGE.EN:
                    CN_Image.enabled = false;
                    CNT_Image.enabled = false;
                    EN_Image.enabled = true;
                    break;
            }
        }
        else
        {
            EN_Image.enabled = false;
            CN_Image.enabled = false;
            CNT_Image.enabled = false;
        }
    }
}
