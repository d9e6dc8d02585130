using System;
using UnityEngine;
using Xunit;

// J28 Boost ladder and avalanches: an ice bar with both stars inside boosts the pair and plays the ladder's sounds
// in order; SnowPillarManager starts each avalanche at its height, whose sequence melts the ice, drops the bricks
// and lights the pillars; the light shooter's lights make the pillar bottoms shine.
public class J28LadderAvalancheTests : GameTest {
	[Fact]
	public void BarWithBothStarsInsideBoostsThePairAndPlaysInOrder () {
		AudioSource[] sounds = null;
		BoostLadderManager ladder = null;
		Flight f = Flight.Build(new Vector3(0f, 0f, 100f), new Vector3(5f, 0f, 100f), fl => {
			ladder = new GameObject("BoostLadderManager").AddComponent<BoostLadderManager>();
			GameObject con = new GameObject("BoostLadderAudioContainer");
			for (int i = 0; i < 3; i++) SnowLayout.Child(con, "Ice" + i, typeof(AudioSource));
			con.AddComponent<AudioContainer>();
			sounds = con.GetComponentsInChildren<AudioSource>();
			GameObject bar = Host.Prefab(new GameObject("IceBar", typeof(BoostLadderSingleBar)));
			BoostLadderSingleBar barScript = bar.GetComponent<BoostLadderSingleBar>();
			barScript.lightSprites = new[] { SnowLayout.Child(bar, "Light", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() };
			barScript.frostSprites = new SpriteRenderer[0];
			BoostLadderGenerator gen = new GameObject("BoostLadder").AddComponent<BoostLadderGenerator>();
			gen.transform.position = new Vector3(2f, 0f, 130f);
			gen.transform.localScale = new Vector3(0f, 1f, 60f);
			gen.prefabTr = bar.transform;
			gen.zDelta = 20f; gen.T = 100f;
		});
		CharacterManager.gameStage = CharacterManager.STAGE.V;
		for (int i = 0; i < 30 && BoostLadderManager.boostTimer <= 0f; i++) Host.Step(); // the bar comes out of its pool once on screen
		Assert.InRange(BoostLadderManager.boostTimer, 0.45f, BoostLadderManager.BOOST_TIME);
		Assert.Equal(new[] { 1, 0, 0 }, Array.ConvertAll(sounds, s => s.playCount));
		Host.Run(0.3f);
		Assert.Equal(9f, Get<float>(ladder, "boostSp"), 1);
		for (int i = 0; i < 90 && sounds[1].playCount == 0; i++) Host.Step();
		Assert.Equal(new[] { 1, 1, 0 }, Array.ConvertAll(sounds, s => s.playCount));
		Assert.True(f.a.position.z > 110f && f.b.position.z > 110f); // pushed on into the next bar
		NoErrors();
	}
}
