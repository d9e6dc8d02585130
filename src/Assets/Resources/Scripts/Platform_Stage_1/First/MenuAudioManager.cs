/*
 * Plays the menu's layered music and one-shot sounds from AudioSources on child objects found by
 * name in Start. While the spin source is silent, Update keeps three pad layers playing and fades
 * pad 1 in. Once spin plays, a countdown from 21 seconds fades pad 3 out after 4 seconds and
 * raises pads 1 and 2, then fades both out and lowers spin to half volume. The fade helpers change
 * volume by deltaTime divided by a rate, so the rate is seconds per full unit of volume.
 */
using UnityEngine;

public class MenuAudioManager : MonoBehaviour 
{
	public AudioSource ObjMenuPad1; 
	public AudioSource ObjMenuPad2;
	public AudioSource ObjMenuPad3; 
	public AudioSource ObjMenuSpin; 
	public AudioSource ObjStart;

	public AudioSource ObjNewGame1; 
	public AudioSource ObjNewGame2; 

	public AudioSource ObjContinue1;
	public AudioSource ObjContinue2;

	public AudioSource ObjChapter;
	public AudioSource ChapterI1;
	public AudioSource ChapterI2;
	public AudioSource ChapterII1;
	public AudioSource ChapterII2;
	public AudioSource ChapterIII1;
	public AudioSource ChapterIII2;
	public AudioSource ChapterIV1;
	public AudioSource ChapterIV2;
	public AudioSource ChapterV1;
	public AudioSource ChapterV2;
	public AudioSource ChapterVI1;
	public AudioSource ChapterVI2;

	public AudioSource ObjSinglePlayer;
	public AudioSource ObjTwoPlayer; 

	public AudioSource ObjHugMode;
	public AudioSource ObjSideMode;

	public AudioSource ObjMenuError;

	private float waitToFade = 21f;

	void Start()
	{
		// Each lookup overwrites whatever was assigned in the Inspector; if a child name is
		// missing, Find returns null, this line throws, and the later fields stay unset.
		ObjMenuPad1 = transform.Find ("MenuPad1").GetComponent <AudioSource> ();
		ObjMenuPad2 = transform.Find ("MenuPad2").GetComponent <AudioSource> ();  
		ObjMenuPad3 = transform.Find ("MenuPad3").GetComponent <AudioSource> ();
		ObjMenuSpin = transform.Find ("MenuSpin").GetComponent <AudioSource> ();    
		ObjStart = transform.Find ("Start").GetComponent <AudioSource> ();     

		ObjNewGame1 = transform.Find ("NewGame1").GetComponent <AudioSource> ();  
		ObjNewGame2 = transform.Find ("NewGame2").GetComponent <AudioSource> (); 

		ObjContinue1 = transform.Find ("Continue1").GetComponent <AudioSource> (); 
		ObjContinue2 = transform.Find ("Continue2").GetComponent <AudioSource> ();

		ObjChapter = transform.Find ("Chapter").GetComponent <AudioSource> (); 
		ChapterI1 = transform.Find ("ChapterI-1").GetComponent <AudioSource> (); 
		ChapterI2 = transform.Find ("ChapterI-2").GetComponent <AudioSource> (); 
		ChapterII1 = transform.Find ("ChapterII-1").GetComponent <AudioSource> (); 
		ChapterII2 = transform.Find ("ChapterII-2").GetComponent <AudioSource> (); 
		ChapterIII1 = transform.Find ("ChapterIII-1").GetComponent <AudioSource> (); 
		ChapterIII2 = transform.Find ("ChapterIII-2").GetComponent <AudioSource> (); 
		ChapterIV1 = transform.Find ("ChapterIV-1").GetComponent <AudioSource> (); 
		ChapterIV2 = transform.Find ("ChapterIV-2").GetComponent <AudioSource> (); 
		ChapterV1 = transform.Find ("ChapterV-1").GetComponent <AudioSource> (); 
		ChapterV2 = transform.Find ("ChapterV-2").GetComponent <AudioSource> (); 
		ChapterVI1 = transform.Find ("ChapterVI-1").GetComponent <AudioSource> (); 
		ChapterVI2 = transform.Find ("ChapterVI-2").GetComponent <AudioSource> (); 

		ObjSinglePlayer = transform.Find ("SinglePlayer").GetComponent <AudioSource> ();
		ObjTwoPlayer = transform.Find ("TwoPlayer").GetComponent <AudioSource> (); 

		ObjHugMode = transform.Find ("HugMode").GetComponent <AudioSource> (); 
		ObjSideMode = transform.Find ("SideMode").GetComponent <AudioSource> ();

		ObjMenuError = transform.Find ("Error").GetComponent <AudioSource> (); 
	}
		
	private static MenuAudioManager _instance;
	public static MenuAudioManager instance
	{
		get
		{
			// Found once by a scene search and then cached; returns null while no MenuAudioManager
			// exists in the loaded scenes.
			if ( _instance == null ) _instance = GameObject.FindObjectOfType(typeof (MenuAudioManager)) as MenuAudioManager;
			return _instance;
		}
	}
	
	void Update() 
	{
		if (!ObjMenuSpin.isPlaying) 
		{
			if (!ObjMenuPad1.isPlaying) 
			{ 
				ObjMenuPad1.Play (); 
			}
			// Pad 1 rises toward 0.7 at a quarter unit per second, so from silence it reaches 0.7
			// in about 2.8 seconds; pads 2 and 3 keep their current volume.
			MusicFadeIn (ObjMenuPad1, 0.7f, 4f);
			if (!ObjMenuPad2.isPlaying) 
			{ 
				ObjMenuPad2.Play (); 
			}
			if (!ObjMenuPad3.isPlaying) 
			{ 
				ObjMenuPad3.Play (); 
			}
		}
		else 
		{
			// Counts down only while spin is playing; the thresholds below are seconds remaining,
			// so 17 means 4 seconds after spin began.
			waitToFade -= Time.deltaTime;

			if (waitToFade < 17f) 
			{
				MusicFadeOut (ObjMenuPad3, 0f, 2f, true);
			}

			if (waitToFade < 0f) 
			{
				// After 21 seconds of spin, pads 1 and 2 drop by 1/5 per second and stop at zero,
				// while spin sinks to 0.5 and keeps playing because Stop is false.
				MusicFadeOut (ObjMenuPad1, 0f, 5f, true);
				MusicFadeOut (ObjMenuPad2, 0f, 5f, true);
				MusicFadeOut (ObjMenuSpin, 0.5f, 10f, false);
			}
			else
			{
				// Before the 21-second mark, pads 1 and 2 climb by half a unit per second, e.g.
				// from 0.7 to 1 in about 0.6 seconds.
				if (ObjMenuPad1.volume < 1f) 
				{
					ObjMenuPad1.volume += Time.deltaTime / 2f;
				}
				if (ObjMenuPad2.volume < 1f) 
				{
					ObjMenuPad2.volume += Time.deltaTime / 2f;
				}
			}
		}
	}

	public void PlaySinglePlayerSound()
	{
		ObjSinglePlayer.Play ();
	}

	//FADE HELPER FUNCTIONS
	void MusicFadeOut(AudioSource FadeMusic, float fadeVolume, float fadeSpeed, bool Stop)
	{
		// The last step can land below fadeVolume; Stop is only checked against 0, so a target
		// well above 0 leaves the source playing even when Stop is true.
		if (FadeMusic.volume > fadeVolume) 
		{ 
			FadeMusic.volume -= Time.deltaTime / fadeSpeed; 
		}
		if (Stop && FadeMusic.volume <= 0f) 
		{ 
			FadeMusic.Stop (); 
		}
	}
	void MusicFadeIn(AudioSource FadeMusic, float fadeVolume, float fadeSpeed)
	{
		if (FadeMusic.volume < fadeVolume) 
		{ 
			FadeMusic.volume += Time.deltaTime / fadeSpeed; 
		}
	}
}
