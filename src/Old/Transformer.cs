/*
 * Slides an object from originalPosition to the local position it was placed at; the lerp factor t
 * grows only while the parent's ActiveTransformer has TransActivated set. Awake captures that
 * position before Start overwrites it.
 */
using UnityEngine;

public class Transformer : MonoBehaviour {
    
    public Vector3 originalPosition;
    public Vector3 AfterPosition;
    public float speed = 10f;
    public float smooth = 5f;
    private float startTime;
    private float journeyLength;
    float t;
    void Awake()
    {
        AfterPosition = transform.localPosition;
    }
	// Use this for initialization
	void Start () {
        transform.localPosition = originalPosition;

         
	}
	
	// Update is called once per frame
	void Update () {
        transform.localPosition = Vector3.Lerp(transform.localPosition, AfterPosition, t);
        if(transform.parent.gameObject.GetComponent<ActiveTransformer>().TransActivated)
        {
            // With speed 10, t reaches 1 after 10 s of activation.
            t += (Time.deltaTime ) / speed;
        }
        
	}
}
