using UnityEngine;

/// <summary>
/// Works like SnakeCollect but needs both aTr and bTr within collectingRange in the same frame, and
/// adds three seconds to each one's particle start lifetime. The "Cube" child's tint alpha then
/// fades from 0.5 to 0 over deadTime, after which emission stops and the cube is hidden.
/// </summary>
public class SnakeCollect_2 : MonoBehaviour {
	public Transform aTr;
	public Transform bTr;
	
	Transform myTr;
	bool isCollected;
	float collectingRange = 6f;
	
	float alpha = 0.5f;
	float deadTime = 1f;
	bool dead;
	// Use this for initialization
	void Start () {
		myTr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isCollected && Vector3.Distance (aTr.position, myTr.position) < collectingRange && Vector3.Distance (bTr.position, myTr.position) < collectingRange) {
			isCollected = true;
			
			ParticleSystem myPar = myTr.GetComponent<ParticleSystem> ();
			myPar.startSpeed = 20f;
			myPar.emissionRate = 30f;
			
			aTr.GetComponent <ParticleSystem> ().startLifetime += 3f;
			bTr.GetComponent <ParticleSystem> ().startLifetime += 3f;
		} else if (isCollected && alpha > 0f) {
			// The last step can take alpha slightly below zero, and that value is what the shader
			// receives on that frame.
			alpha -= 0.5f / deadTime * Time.deltaTime;
			myTr.Find ("Cube").GetComponent <Renderer> ().material.SetColor ("_TintColor", new Color (0.5f, 0.5f, 0.5f, alpha));
		}
		
		// Because dead is set first, DisableEmission is not repeated on later frames.
		if (alpha <= 0f && !dead) {
			dead = true;
			DisableEmission ();
		}
	}
	
	void DisableEmission () {
		ParticleSystem myPar = myTr.GetComponent<ParticleSystem> ();
		myPar.enableEmission = false;
		
		myTr.Find ("Cube").GetComponent <Renderer> ().enabled = false;
	}
}
