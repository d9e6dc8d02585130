using UnityEngine;
using Xunit;

// J33 Music and sound effects: NewMusicManager's stage by B's height and the game stage, NewSoundManager's groups
// and counters, SoundAutoOff.
public class J33MusicAndSoundTests : GameTest {
	static readonly string[] SOURCES = {
		"Fly", "Lv2To3Part1", "Lv2To3Part2", "Meteor1", "Meteor3", "Night", "NightPiano", "Wind", "SnowQuiet", "SpeedingDemo",
		"DeathDemo", "DeathandRebirth", "DeathandRebirthChoir", "Lv2BGMPart1", "Lv2BGMPart2", "Lv2Pad", "EndingSong",
		"DeathandRebirth Ending", "DeathandRebirth EndingPad1", "DeathandRebirth EndingPad2", "BurningA1-4", "BurningB1",
		"BurningB2-4", "BurningC1-2", "BurningC3-4", "BurningD2-4", "BurningE1-2", "BurningE3-4", "BurningF4", "BurningE5"
	};
	// z of the music marks (StormStartMark is the flight layout's)
	static readonly (string name, float z)[] MARKS = {
		("Lv2Mark", 100), ("Lv2SoundMark1", 150), ("Lv2SoundMark2", 160), ("Lv2SoundMark4", 170), ("Lv2ToLv3Mark", 400),
		("Lv3ToLv4Mark", 700), ("SnowCircleFallingMark", 900), ("Lv4ToLv5Mark", 1000), ("StormEndMark", 5500), ("EndMark", 9500),
		("RanShao2Mark", 9600), ("JiaSuMark", 9700), ("NingJingMark", 9800), ("BurningMark1", 9100), ("BurningMark2", 9200), ("BurningMark3", 9300)
	};

	NewMusicManager music;
	Flight flight;

	AudioSource Src (string name) { return music.transform.Find(name).GetComponent<AudioSource>(); }

	void BuildMusic () {
		flight = Flight.Build(new Vector3(0, 0, 0), new Vector3(3, 0, 0), f => {
			foreach (var m in MARKS) Flight.Mark(m.name, m.z);
			for (int lv = 1; lv <= 6; lv++) {
				new GameObject("Lv" + lv + "LeftBoundary").transform.position = new Vector3(-100, 0, 0);
				new GameObject("Lv" + lv + "RightBoundary").transform.position = new Vector3(100, 0, 0);
			}
			GameObject go = new GameObject("MusicManager");
			foreach (string s in SOURCES) Sounds.Source(s, go.transform);
			Sounds.Group("Lv3BuildingMusics", go.transform, 4);
			music = go.AddComponent<NewMusicManager>();
		});
		Host.Step();
	}

	// B held at a height for a while, at a game stage
	void Hold (float z, CharacterManager.STAGE stage, float seconds = 0.5f) {
		for (float t = 0; t < seconds; t += 1f / 30f) {
			CharacterManager.gameStage = stage;
			flight.b.position = new Vector3(flight.b.position.x, 0, z);
			Host.Step();
		}
	}

	[Fact]
	public void TheMusicStageFollowsBsHeightAndTheStage () {
		BuildMusic();
		Hold(50, CharacterManager.STAGE.II);
		Assert.Equal(NewMusicManager.MusicStage.Begin, NewMusicManager.myMusicStage);
		Assert.True(Src("NightPiano").isPlaying);

		Hold(200, CharacterManager.STAGE.II, 1f);
		Assert.Equal(NewMusicManager.MusicStage.Lv2, NewMusicManager.myMusicStage);
		Assert.True(Src("Lv2Pad").isPlaying && Src("Lv2BGMPart1").isPlaying);
		Assert.True(Src("NightPiano").volume < 0.7f);

		NewMusicManager.myMusicStage = NewMusicManager.MusicStage.Lv2ToLv3;
		Hold(350, CharacterManager.STAGE.III);
		Assert.True(Src("Lv2To3Part1").isPlaying);

		Level3Finished.isFinished = true;
		Hold(500, CharacterManager.STAGE.III, 1f);
		Assert.Equal(NewMusicManager.MusicStage.Speeding, NewMusicManager.myMusicStage);
		Assert.Single(Src("SpeedingDemo").oneShots);
		Level3Finished.isFinished = false;

		SnowLevelManager.windSpeed = 100;
		Hold(800, CharacterManager.STAGE.III, 3f);
		Assert.Equal(NewMusicManager.MusicStage.Lv4, NewMusicManager.myMusicStage);
		Assert.True(Src("Wind").isPlaying);
		Assert.Equal(0.25f, Src("Wind").volume, 2);

		Hold(1100, CharacterManager.STAGE.III, 6f);
		Assert.Equal(NewMusicManager.MusicStage.Lv5, NewMusicManager.myMusicStage);
		Assert.True(Src("Meteor1").isPlaying);

		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.FALL;
		Hold(1100, CharacterManager.STAGE.III);
		Assert.Equal(NewMusicManager.MusicStage.END, NewMusicManager.myMusicStage);
		NoErrors();
	}

	[Fact]
	public void TheBuildingMusicsFadeOutAtTheLastSublevel () {
		BuildMusic();
		foreach (AudioSource s in music.Lv3BuildingMusics) s.Play();
		Level3Manager.myLv3Stage = Level3Manager.Level3Stage.Sublevel4;
		Hold(450, CharacterManager.STAGE.III);
		Assert.All(music.Lv3BuildingMusics, s => Assert.Equal(1f, s.volume));

		Level3Manager.myLv3Stage = Level3Manager.Level3Stage.Sublevel5;
		Hold(450, CharacterManager.STAGE.III, 11f);
		Assert.All(music.Lv3BuildingMusics, s => Assert.False(s.isPlaying));
	}

	[Fact]
	public void TheSoundManagerPlaysFromTheGroupAndStepsItsCounter () {
		NewSoundManager sounds = null;
		Host.Build(() => {
			Flight.Mark("Lv2SoundStartMark", 100);
			Flight.Mark("Lv2SoundMark1", 130);
			sounds = Sounds.Build();
		});
		Host.Step();
		Assert.Same(sounds, GameObject.Find("SoundManager").GetComponent<NewSoundManager>());

		for (int i = 0; i < 12; i++) sounds.PlaySpeedingSounds();
		for (int i = 0; i < 12; i++) Assert.Single(sounds.SpeedingSounds[i].oneShots);
		Assert.InRange(NewSoundManager.SpeedingSoundsCount, 0, 10);

		// the height picks the third of the part-1 group
		sounds.PlayLv2SoundsPart1(105);
		sounds.PlayLv2SoundsPart1(105);
		sounds.PlayLv2SoundsPart1(125);
		sounds.PlayLv2SoundsPart1(90);
		Assert.Single(sounds.Lv2SoundsPart1_1[0].oneShots);
		Assert.Single(sounds.Lv2SoundsPart1_1[1].oneShots);
		Assert.Single(sounds.Lv2SoundsPart1_3[0].oneShots);
		Assert.Empty(sounds.Lv2SoundsPart1_2[0].oneShots);

		sounds.PlayLv3BuildingLightUpSound(1f);
		Assert.Equal(sounds.Lv3BuildingLightUpSound.clip, sounds.GetComponent<AudioSource>().oneShots[0]);
	}

	// the older audioManager: in the rough zone each track hands over to the next once, after its clip
	[Fact]
	public void TheOldAudioManagerSwitchesToTheRoughTrackOnceAndKeepsIt () {
		Transform a = null;
		audioManager audio = null;
		Host.Build(() => {
			GameObject go = new GameObject("AudioManager", typeof(AudioSource));
			foreach (string s in new[] { "Fly1", "Fly2", "Rough", "Rebirth", "Death" }) Sounds.Source(s, go.transform);
			go.transform.Find("Fly2").GetComponent<AudioSource>().clip.length = 1f;
			go.transform.Find("Rough").GetComponent<AudioSource>().clip.length = 5f;
			audio = go.AddComponent<audioManager>();
			audio.myplayer1 = a = Obj("Char1", new Vector3(0, 0, 100)).transform;
			audio.myplayer2 = Obj("Char2", new Vector3(2, 0, 100)).transform;
		});
		Host.Step();
		AudioSource fly1 = audio.transform.Find("Fly1").GetComponent<AudioSource>();
		Assert.True(fly1.enabled);

		// Fly1 fades for 5 s, Fly2 plays its 1 s clip, then Rough its 5 s clip
		a.position = new Vector3(0, 0, 300);
		Host.Run(6.5f);
		for (float t = 0; t < 4f; t += 1f / 30f) {
			Host.Step();
			Assert.False(fly1.enabled);
			Assert.False(audio.transform.Find("Fly2").GetComponent<AudioSource>().enabled);
			Assert.True(audio.transform.Find("Rough").GetComponent<AudioSource>().enabled);
		}
		NoErrors();
	}

	// the older SoundManager: past 1000 the night music starts once and fades in to 0.2
	[Fact]
	public void TheOldSoundManagerFadesTheNightMusicInPast1000 () {
		AudioSource source = null;
		Host.Build(() => {
			GameObject go = new GameObject("SoundManager");
			source = go.AddComponent<AudioSource>();
			SoundManager sounds = go.AddComponent<SoundManager>();
			sounds.night = AudioClip.Create("night", 60f);
			sounds.rain = AudioClip.Create("rain", 60f);
			sounds.thunder = AudioClip.Create("thunder", 3f);
			sounds.myplayer1 = Obj("Char1", new Vector3(0, 0, 1100)).transform;
		});
		Host.Step();
		int plays = source.playCount;
		Host.Run(2f);
		Assert.Equal("night", source.clip.name);
		Assert.Equal(plays, source.playCount);
		Assert.InRange(source.volume, 0.1f, 0.2f);
		Host.Run(3f);
		Assert.Equal(0.2f, source.volume, 3);
		NoErrors();
	}

	[Fact]
	public void SoundAutoOffTurnsItsSourceOffOnceItStops () {
		AudioSource source = null;
		Host.Build(() => {
			source = new GameObject("Voice").AddComponent<AudioSource>();
			source.clip = AudioClip.Create("voice", 1f);
			source.gameObject.AddComponent<SoundAutoOff>();
		});
		source.Play();
		Host.Run(0.5f);
		Assert.True(source.enabled);
		Host.Run(1f);
		Assert.False(source.enabled);
	}
}
