/*
 * Lazily found singleton for the level buttons below it. It disables them while the iOS menu is on
 * the control-mode page, clears every button's selection on request, and forwards a chosen level
 * to iOSMenuManager.
 */
using UnityEngine;

public class LevelButtonManager : MonoBehaviour {
	
	SelectLevelButton[] allButtonScripts;
	
	public bool disable = false;
	
	static LevelButtonManager _instance;
	
	public static LevelButtonManager instance{
		get{
			// On first access it finds a LevelButtonManager in the scene, and later calls reuse
			// that one.
			if(_instance == null){
				_instance = FindObjectOfType<LevelButtonManager>();
			}
			return _instance;
		}
	}

	void Start () {
		allButtonScripts = GetComponentsInChildren<SelectLevelButton>();
	}
	
	void Update(){
		if(iOSMenuManager.instance.currentPage == iOSMenuManager.PAGE.CONTROL_MODE)disable = true;
		else disable = false;
	}
	
	public void DeselectAll(){
		for (int i = 0; i < allButtonScripts.Length; i++){
			allButtonScripts[i].selected = false;
		}
	}

	public void LevelChosen () {
		iOSMenuManager.instance.ToControlSelectOrStartGame();
	}
}
