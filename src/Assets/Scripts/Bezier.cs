/*
 * Evaluates a Bézier curve of any degree over 2D control points with de Casteljau's algorithm,
 * reusing one scratch buffer sized to the point count. The constructor estimates arc length by
 * summing chords sampled every 0.01 in t.
 */
using UnityEngine;

public class Bezier {
	Vector2[] points;
	Vector2[] buf;

	float _length;
	public float length {get {return _length;}}
	public Vector2 begin {get {return points[0];}}

	public Bezier (Vector2[] points) {
		this.points = points;
		buf = new Vector2[points.Length];

		_length = 0f;
		var prev = begin;
		// The loop stops just short of t = 1, so the final chord to the end point is not counted.
		for (var t = 0.01f; t < 1f; t += 0.01f) {
			var pos = Curve (t);
			_length += (pos - prev).magnitude;
			prev = pos;
		}
	}

	public Vector2 Curve (float t) {
		var len = points.Length;
		for (var i = 0; i < len; i ++) {
			buf[i] = points[i];
		}
		
		// Each pass blends neighbours, leaving one fewer live point; after len - 1 passes buf[0]
		// holds the point at t.
		for (var j = 1; j < len; j ++) {
			for (var i = 0; i < len - j; i ++) {
				buf[i] = (1f-t) * buf[i] + t * buf[i+1];
			}
		}
		return buf[0];
	}

	public Vector2 Derivative (float t) {
		var len = points.Length;
		for (var i = 0; i < len; i ++) {
			buf[i] = points[i];
		}
		
		// Stopping one pass early leaves two points whose difference is the tangent divided by the
		// degree, so at least two control points are needed.
		for (var j = 1; j < len-1; j ++) {
			for (var i = 0; i < len - j; i ++) {
				buf[i] = (1f-t) * buf[i] + t * buf[i+1];
			}
		}

		return buf[1] - buf[0];
	}
	
}
