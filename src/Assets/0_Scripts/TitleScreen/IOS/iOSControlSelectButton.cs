/*
 * Runs the control-scheme buttons on the title menu's control-mode page as a two-tap group. A
 * first tap on a button selects it and clears its siblings. A second tap on the selected button
 * stores its scheme in CharacterManager and starts the game. Each frame the selection sets the
 * CanvasGroup alpha, and leaving the page clears the selection.
 */
using UnityEngine;

public class iOSControlSelectButton : MonoBehaviour {
	public bool selected = false;
	CanvasGroup IMGs;
	iOSControlSelectButton[] scripts;
	[SerializeField] CharacterManager.iOS_CONTROL_SCHEME controlScheme = CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT;

	void Start(){
		// Gathers every button under the same parent, this one included, so a new selection can
		// clear the others.
		scripts = transform.parent.GetComponentsInChildren<iOSControlSelectButton>();
		IMGs = GetComponent<CanvasGroup>();
	}

	float alpha = 0.5f;

	void Update(){
		// Leaving the page drops the selection, so coming back always needs both taps again.
		if (iOSMenuManager.instance.currentPage != iOSMenuManager.PAGE.CONTROL_MODE) {
			selected = false;
		}
		if (selected == true) {
			Utility.Approach (ref alpha, 1, 1);
		} else {
			Utility.Approach (ref alpha, 0.5f, 1);
		}
		IMGs.alpha = alpha;
	}
	public void StartGame(){
				if (selected == true) {
						CharacterManager.iOSControlScheme = controlScheme;
						iOSMenuManager.instance.StartGame ();
						MenuAudioManager.instance.ObjHugMode.Play ();
				} else {
						MenuAudioManager.instance.ObjSideMode.Play ();
						for (int i = 0; i < scripts.Length; i++) {
								if (scripts [i] != this)
										scripts [i].selected = false;
						}
						selected = true;
				}
	}


}
