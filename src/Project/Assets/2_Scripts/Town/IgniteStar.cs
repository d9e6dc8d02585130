/*
 * Brightens a star's circle and two spark materials once either of two player transforms comes
 * within 6 units. Start caches the materials, then calls CustomStart. Update writes the current
 * brightness into all three tints before it changes it, so the tints lag one frame. It then calls
 * CustomUpdate, letting subclasses override the brightness and isIgnited.
 */
using UnityEngine;

public class IgniteStar : MonoBehaviour {
	public bool isIgnited;
	public Transform[] playerTr = new Transform[2];

	/// <summary>
	/// a and b index playerTr, so each must be 0 or 1.
	/// </summary>
	public int a;
	public int b = 1;

	Transform myTr;
	Material circleMt;
	Material sparkMt;
	Material sphereSparkMt;

	public float brightness;
	public readonly float startBrightness = 0.02f;
	public readonly float brightnessLerpRate = 0.3f;

	float igniteDistance = 6;

	void Start () {
		myTr = transform;

		brightness = startBrightness;
		circleMt = myTr.Find ("Circle").GetComponent<Renderer> ().material;
		sparkMt = myTr.Find ("Spark").GetComponent<ParticleSystem> ().GetComponent<Renderer>().material;
		sphereSparkMt = myTr.Find ("Sphere_spark").GetComponent<ParticleSystem> ().GetComponent<Renderer>().material;

		CustomStart ();
	}

	public virtual void CustomStart () {

	}

	void Update () {
		circleMt.SetColor ("_TintColor", new Color(0.5f, 0.5f, 0.5f, brightness));
		sparkMt.SetColor ("_TintColor", new Color(0.5f, 0.5f, 0.5f, brightness));
		sphereSparkMt.SetColor ("_TintColor", new Color(0.5f, 0.5f, 0.5f, brightness));

		if (isIgnited) {
			// At 60 fps, each frame moves brightness 0.005 of the remaining gap toward 1; from
			// 0.02 that is about 0.0049, and the steps shrink near 1.
			brightness = Mathf.Lerp (brightness, 1, brightnessLerpRate * Time.deltaTime);
		} else {
			if(Vector3.Distance (playerTr[a].position, myTr.position) < igniteDistance 
			   || Vector3.Distance (myTr.position, playerTr[b].position) < igniteDistance){
				// ignite!!!!!!
				isIgnited = true;
				myTr.Find ("Spark").GetComponent<ParticleSystem>().enableEmission = true;
				myTr.Find ("Sphere_spark").GetComponent<ParticleSystem>().enableEmission = true;
			}
		}

		CustomUpdate ();
	}

	public virtual void CustomUpdate () {

	}
}
