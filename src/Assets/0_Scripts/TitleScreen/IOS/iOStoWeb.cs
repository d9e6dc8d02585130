/*
 * Opens the serialized URL through Application.OpenURL when clicked.
 */
using UnityEngine;

public class iOStoWeb : MonoBehaviour {
	[SerializeField] string URL;
	void Start(){
	}
	void Update(){
	}

	public void OnClick(){
		Application.OpenURL (URL);
	}
}
