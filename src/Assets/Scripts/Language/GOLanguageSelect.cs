/*
 * Shows only the child object that matches the saved language setting. Start looks the children up
 * once, and Update re-reads the setting every frame, so a language change appears on the next
 * frame.
 */
using UnityEngine;

// 個body底下會有三個子物件，分別對應到設定的語系 (CN , EN , CNT)
public class GOLanguageSelect : MonoBehaviour {
    private Transform myTr;

    private GameObject CN_GO;
    private GameObject CNT_GO;
    private GameObject EN_GO;

    // Use this for initialization
    void Start () {
        myTr = transform;
        // A child missing under any of these names makes .gameObject throw here in Start.
        CN_GO =myTr.Find("CN").gameObject;
        EN_GO = myTr.Find("EN").gameObject;
        CNT_GO = myTr.Find("CNT").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
		// A language value outside these three cases leaves the children's active states as they
		// were.
		switch (SaveAndLoad.instance.gameData.language)
        {
            case LANGUAGE.CN:
                CN_GO.SetActive(true);
                CNT_GO.SetActive(false);
                EN_GO.SetActive(false);
                break;
            case LANGUAGE.CNT:
                CN_GO.SetActive(false);
                CNT_GO.SetActive(true);
                EN_GO.SetActive(false);
                break;
            case LANGUAGE.EN:
                CN_GO.SetActive(false);
                CNT_GO.SetActive(false);
                EN_GO.SetActive(true);
                break;
        }
	}
}
