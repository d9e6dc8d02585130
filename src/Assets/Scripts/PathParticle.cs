/*
 * Steers this object's particles along a Bézier curve whose control points are stored in local
 * space and flattened onto the XZ plane. Each frame it rebuilds the curve from world-space points,
 * estimates how far each particle has travelled from its speed and age, and turns its velocity to
 * the curve tangent there while keeping its speed. It also runs in the editor and draws the curve
 * as yellow gizmo lines.
 */
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
public class PathParticle : MonoBehaviour {
	const int BUFFER_LEN = 1000;
	const float LINE_SEGMENT = 0.04f;
	public Vector3[] points;
	Bezier curve;
	
	/// <summary>
	/// At most BUFFER_LEN particles are read and steered per frame.
	/// </summary>
	ParticleSystem.Particle[] particleBuffer = new ParticleSystem.Particle[BUFFER_LEN];

	public Vector3[] worldPoints {
		get {
			return points.Select (p => transform.TransformPoint (p)).ToArray ();
		}
	}
	
	void Start () {
		Initialize ();
		curve = new Bezier (FromXZ (worldPoints));
	}
	
	void Update () {
		// Rebuilding every frame makes edits to points or to the transform take effect
		// immediately.
		Initialize ();
		curve = new Bezier (FromXZ (worldPoints));
		
		var n = GetComponent <ParticleSystem>().GetParticles (particleBuffer);
		
		for (var i = 0; i < n; i ++) {
			var speed = particleBuffer[i].velocity.magnitude;
			// lifetime is the remaining time, so life is the elapsed fraction; with startLifetime
			// 4 and 3 left, life is 0.25 and length is 1 second times speed.
			var life = 1f-particleBuffer[i].lifetime/particleBuffer[i].startLifetime;	
			var length = life * particleBuffer[i].startLifetime * speed;
			// Travel distance is turned into a curve parameter by dividing by the curve length
			// times the x scale.
			particleBuffer [i].velocity = speed * ToXZ (curve.Derivative (length / (curve.length * transform.localScale.x)).normalized);
		}
		
		GetComponent <ParticleSystem>().SetParticles (particleBuffer, n);
	}
	
	void OnDrawGizmos () {
		Gizmos.color = Color.yellow;
		// Gizmos can be drawn before Initialize has run, so a null array is replaced by two zero
		// points here.
		if (points == null) {
			points = new Vector3[2];
		}
		
		curve = new Bezier (FromXZ (points));
		
		var begin = transform.TransformPoint (Vector3.zero);
		for (var t = LINE_SEGMENT; t < 1f; t += LINE_SEGMENT) {
			var pos = transform.TransformPoint (ToXZ (curve.Curve (t)));
			Gizmos.DrawLine (begin, pos);
			begin = pos;
		}
	}
	
	protected void Initialize () {
		// The default curve is a straight line from the origin one unit forward.
		if (points == null) {
			points = new Vector3[2];
			points[0] = Vector3.zero;
			points[1] = SetY0 (Vector3.forward);
		}
	}
	
	Vector3 ToXZ (Vector2 v) {
		return new Vector3 (v.x, 0f, v.y);
	}
	
	Vector2[] FromXZ (Vector3[] vs) {
		return vs.Select (v => new Vector2 (v.x, v.z)).ToArray ();
	}
	
	Vector3 SetY0 (Vector3 v) {
		return new Vector3 (v.x, 0f, v.z);
	}
}
