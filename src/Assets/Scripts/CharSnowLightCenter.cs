using UnityEngine;

public class CharSnowLightCenter : MonoBehaviour 
{
	public GameObject	mySnowLight;

	// Use this for initialization
	void Start() 	{	}
	
	// Update is called once per frame
	void Update() 	
	{
		// In stage V this copies the snow light colour. Otherwise it fades at 1/3 alpha per
		// second, about 3 s from full.
		if (CharacterManager.gameStage == CharacterManager.STAGE.V)
			GetComponent<SpriteRenderer> ().color = mySnowLight.GetComponent<SpriteRenderer> ().color;
		else if (GetComponent<SpriteRenderer> ().color.a > 0)
			GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, Time.deltaTime / 3f);
	}
}
