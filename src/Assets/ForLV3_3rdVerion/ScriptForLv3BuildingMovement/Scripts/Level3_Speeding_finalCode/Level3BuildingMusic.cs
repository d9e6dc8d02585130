using UnityEngine;

public class Level3BuildingMusic : MonoBehaviour {

	private readonly int a = 0, b = 1;
	private Transform[] playerTr = new Transform[2];
	
	public int buildingNumber;
	
	private float waitFadetime = 0.5f;
	
	public float MusicVolumeDist;
	
	 private LightUpBuilding[] LightUpBuildingScripts;
	 public Lights[] LightScripts;
	 
	 private bool BuildingAllLightUp, lightUpSoundPlayed;
	
	
	void Start () {
		//Find Player
		playerTr[a] = Utility.GetATr();
		playerTr[b] = Utility.GetBTr();
		
		//GetComponentScript
		LightUpBuildingScripts = GetComponentsInChildren<LightUpBuilding>();
		LightScripts = GetComponentsInChildren<Lights>();
		BuildingAllLightUp = false;
		lightUpSoundPlayed = false;
	}
	
	// Update is called once per frame
	void Update () {
		//check if third stage has started
		if (CharacterManager.gameStage == CharacterManager.STAGE.III) {
			// Only the vertical gap to player B counts; within 30 units the track rises, otherwise
			// it fades.
			if (Mathf.Abs(transform.position.y - playerTr[b].position.y) < 30){//if is near the player
				//check if the building is all light up
				BuildingAllLightUp = true;
				for(int i = 0; i < LightUpBuildingScripts.Length; i++){
					if (LightUpBuildingScripts[i].myState != LightUpBuilding.STATE.FULL) {
						BuildingAllLightUp = false;
					}
				}
				
				//if is all light up, play lightUp sound
				if (BuildingAllLightUp && !lightUpSoundPlayed) {
					NewSoundManager.instance.PlayLv3BuildingLightUpSound(0.4f);
					lightUpSoundPlayed = true;
				}
				
				//calculate light up ratio, 0 ~ 1
				float ratio;
				int alreadyLitUp = 0;
				for(int i = 0; i < LightScripts.Length; i++){
					if (LightScripts[i].myState == Lights.STATE.FULL) {
						alreadyLitUp ++;
					}
					
					// Ratio is computed only on the last pass. With no lights the loop never runs
					// and volume is left as is.
					if (i == LightScripts.Length - 1) {
						// Squared share of lit lights. Example: 5 of 10 lit gives 0.25, so volume
						// climbs at 0.1 per second up to 0.125.
						ratio = Mathf.Pow(((float)alreadyLitUp/(float)LightScripts.Length), 2);
						
						if (NewMusicManager.instance.Lv3BuildingMusics[buildingNumber].volume < ratio*0.5f) {
							NewMusicManager.instance.Lv3BuildingMusics[buildingNumber].volume += Time.deltaTime*0.1f;
						}
					}
				}
				
				
			} else {
				// Fades at 0.1 per second while B is 30 or more units away vertically.
				if(NewMusicManager.instance.Lv3BuildingMusics[buildingNumber].volume >= 0){
					NewMusicManager.instance.Lv3BuildingMusics[buildingNumber].volume -= Time.deltaTime*0.1f;
				}
			}
		}
	}
}
