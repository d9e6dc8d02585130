using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The transition scene's layout (LoadLevelTransition) built when it loads, so a LoadLevel runs on to its scene.
public static class Transition {
	public static void Build (Scene scene, LoadSceneMode mode) {
		if (scene.buildIndex == LevelIndex.TRANSITION) new GameObject("LoadLevelTransition").AddComponent<LoadLevelTransition>();
	}

	public static void Follow (Action body) {
		SceneManager.sceneLoaded += Build;
		try { body(); } finally { SceneManager.sceneLoaded -= Build; }
	}
}
