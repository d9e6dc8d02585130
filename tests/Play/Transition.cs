using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The transition scene's layout (LoadLevelTransition) built when it loads, so a LoadLevel runs on to its scene.
public static class Transition {
	public static void Follow (Action body) {
		Action<Scene, LoadSceneMode> build = (scene, mode) => {
			if (scene.buildIndex == LevelIndex.TRANSITION) new GameObject("LoadLevelTransition").AddComponent<LoadLevelTransition>();
		};
		SceneManager.sceneLoaded += build;
		try { body(); } finally { SceneManager.sceneLoaded -= build; }
	}
}
