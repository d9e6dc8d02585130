// Stand-in for Unity's Standard Assets image effects (Bloom, BlurOptimized, MotionBlur): not the real effects, which
// are a renderer's work. Each keeps the settings the game gives it; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class Bloom : MonoBehaviour {
		public float bloomThreshold = 0.5f;
		public float bloomIntensity = 0.5f;
	}
	public class BlurOptimized : MonoBehaviour {
		public float blurSize = 3f;
	}
}

public class MotionBlur : MonoBehaviour {
	public float blurAmount = 0.8f;
}
