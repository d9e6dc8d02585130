using UnityEngine;

//plays one of the AudioSources under it: at random but never the same twice running, or each in turn
public class AudioContainer : MonoBehaviour {

	AudioSource[] sources;
	int lastIndex = -1;

	void Awake () {
		sources = GetComponentsInChildren<AudioSource>();
	}

	public void PlayRandomWithoutRepeat () {
		if (sources.Length == 0) return;
		int index = Random.Range(0, sources.Length);
		if (index == lastIndex && sources.Length > 1) {
			index = (index + Random.Range(1, sources.Length)) % sources.Length;
		}
		Play(index);
	}

	public void PlayInOrder () {
		if (sources.Length == 0) return;
		Play((lastIndex + 1) % sources.Length);
	}

	void Play (int index) {
		lastIndex = index;
		sources[index].Play();
	}
}
