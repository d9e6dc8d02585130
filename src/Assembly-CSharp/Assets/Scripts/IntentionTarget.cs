using UnityEngine;

//while enabled, B (the AI) turns its intention to this object whenever it is free and within range
public class IntentionTarget : MonoBehaviour {

	public float range = 60f;
	public float maxTime = 3f;
	public float speedMin = 20f;
	public float stopRange = 1f;

	Transform myTr;
	Transform bTr;

	void Start () {
		myTr = transform;
		bTr = Utility.GetBTr();
	}

	void Update () {
		if (CharacterManager.AIState == CharacterManager.AISTATE.REACT && Utility.Distance2D(myTr, bTr) < range) {
			CharacterManager.SetIntendedTarget(myTr, maxTime, speedMin, stopRange);
		}
	}
}
