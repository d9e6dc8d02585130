/*
 * Switches one AudioSource between thunder, night and rain clips according to player one's z
 * position. Past z 179 a single non-looping thunder plays. When it ends, night loops below z 200
 * and quiet rain loops up to z 1000, after which night takes over.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip night;
	public AudioClip rain;
	public AudioClip thunder;
	public Transform myplayer1;
	public Transform myplayer2;
	
	private bool thunderonce;

	// Use this for initialization
	void Start () {
		thunderonce = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(myplayer1.position.z >179 && !thunderonce)
		{
			GetComponent<AudioSource>().clip = thunder;
		}
		if(GetComponent<AudioSource>().clip == thunder && !GetComponent<AudioSource>().isPlaying && !thunderonce) {
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().Play();
			thunderonce = true;
		}
		
		// Both follow-up checks need the thunder clip to have finished, so whichever loop fits
		// starts once, when isPlaying turns false.
		if(thunderonce && GetComponent<AudioSource>().clip == thunder && !GetComponent<AudioSource>().isPlaying) {
			if(myplayer1.position.z <200)
			{
				GetComponent<AudioSource>().clip = night;
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().loop = true;
			}
		}
		
		if(thunderonce && GetComponent<AudioSource>().clip == thunder && !GetComponent<AudioSource>().isPlaying) {
			if(myplayer1.position.z >200) 
			{
				if(myplayer1.position.z <1000)
				{
				GetComponent<AudioSource>().clip = rain;
				GetComponent<AudioSource>().volume = 0.02f;
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().loop = true;
				}
			}
		}
		if(myplayer1.position.z >1000 && GetComponent<AudioSource>().clip != night)
		{
			GetComponent<AudioSource>().clip = night;
			GetComponent<AudioSource>().volume = 0.02f;
			GetComponent<AudioSource>().Play();
			GetComponent<AudioSource>().loop = true;
		}
		if(myplayer1.position.z >600) 
		{
			if(myplayer1.position.z <1000)
			{
				// Fades by 0.05 per second. Past z 1000 the volume climbs at the same rate, for
				// example from 0.02 to the 0.2 cap in 3.6 seconds.
				GetComponent<AudioSource>().volume -=Time.deltaTime/20;
			}
		}
		if(myplayer1.position.z >1000) 
			{
				if(GetComponent<AudioSource>().volume <0.2)
				{
					GetComponent<AudioSource>().volume +=Time.deltaTime/20;
				}
				else
				{
					GetComponent<AudioSource>().volume = 0.2f;
				}
				
			}
	}
}
