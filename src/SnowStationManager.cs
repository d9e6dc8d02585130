using UnityEngine;

//the snow level's top station: each rising star that reaches it adds to StationEnergy and sets ShineTime; while ShineTime lasts, its IcePillarStationShine children shine
public class SnowStationManager : MonoBehaviour {

	public static float ShineTime;
	public static int StationEnergy;

	IcePillarStationShine[] shineScripts;

	void Start () {
		ShineTime = 0;
		StationEnergy = 0;
		shineScripts = GetComponentsInChildren<IcePillarStationShine>();
	}

	void Update () {
		if (ShineTime > 0) {
			ShineTime -= Time.deltaTime;
			for (int i = 0; i < shineScripts.Length; i++) {
				shineScripts[i].StationShine = true;
			}
		}
	}
}
