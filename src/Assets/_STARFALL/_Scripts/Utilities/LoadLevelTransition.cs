/*
 * Loads scenes in two steps. LoadLevel stores the target index in a static field and opens the
 * transition scene. Start in that scene unloads unused assets, waits for that to finish, and then
 * loads the stored index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadLevelTransition : MonoBehaviour 
{
	static int levelIndex = 0;

	void Start () 
	{
		StartCoroutine(AutoLoad());
	}
	
	IEnumerator AutoLoad()
	{
		AsyncOperation unload = Resources.UnloadUnusedAssets();

		yield return unload;

		SceneManager.LoadScene(levelIndex);
	}

	static public void LoadLevel(int _index)
	{
		levelIndex = _index;
		SceneManager.LoadScene(LevelIndex.TRANSITION);
	}
}
