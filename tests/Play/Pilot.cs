using System;
using UnityEngine;

// The player's hand in the flight tests: A is steered toward B with the arrow keys, so the pair keeps flying
// together, until the time is up or the condition holds. Returns the seconds flown.
public static class Pilot {
	public static float FlyTogether (Flight f, float seconds, Func<bool> until = null, float dt = 1f / 30f) {
		float t = 0f;
		for (; t < seconds && (until == null || !until()); t += dt) {
			float dx = f.b.position.x - f.a.position.x;
			if (dx < -1f) Host.PressKey(KeyCode.LeftArrow); else Host.ReleaseKey(KeyCode.LeftArrow);
			if (dx > 1f) Host.PressKey(KeyCode.RightArrow); else Host.ReleaseKey(KeyCode.RightArrow);
			Host.Step(dt);
		}
		Host.ReleaseKey(KeyCode.LeftArrow);
		Host.ReleaseKey(KeyCode.RightArrow);
		return t;
	}
}
