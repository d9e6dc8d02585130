/*
 * While active, counts the timer down and spawns a lightPrefab instance parented to this object
 * every time seconds.
 */
using UnityEngine;

public class ShootingLight : MonoBehaviour
{
	public Transform lightPrefab;

	private Transform myTr;
	public float time = 2;
	private float timer;

	public bool active;

	// Use this for initialization
	void Start () {
		myTr = transform;
		// The first spawn comes one full interval after activation.
		timer = time;
	}
	
	// Update is called once per frame
	void Update () {
		if (active) {
			if (timer > 0) {
				timer -= Time.deltaTime;
			} else {
				timer = time;
				Transform instance = Instantiate(lightPrefab, myTr.position, Quaternion.identity) as Transform;
				instance.parent = myTr;
			}
		}
	}
}
