/*
 * Watches its Toggle. On the first frame it is on, every Toggle under the great-grandparent is
 * made non-interactable, the chosen iOS control scheme is stored in CharacterManager, and the
 * TitleScreenManager on the object named Manager is activated.
 */
using UnityEngine;
using UnityEngine.UI;

public class uGUI_ControlScheme : MonoBehaviour {
	
	Toggle myToggle;
	
	Transform menuParent;
	[SerializeField] CharacterManager.iOS_CONTROL_SCHEME controlScheme;
	
	bool called = false;
	
	// Use this for initialization
	void Start () {
		myToggle = GetComponent<Toggle>();
		menuParent = transform.parent.parent.parent;
	}
	
	// Update is called once per frame
	void Update () {
		if(called == false && myToggle.isOn){
			called = true;
			OnToggleOn();
		}
	}
	
	public virtual void OnToggleOn(){
		Toggle[] otherToggles = menuParent.GetComponentsInChildren<Toggle>();
		foreach(Toggle ele in otherToggles){
			ele.interactable = false;
		}
		
		CharacterManager.iOSControlScheme = controlScheme;
		GameObject.Find("Manager").GetComponent<TitleScreenManager>().Activate();
	}
}
