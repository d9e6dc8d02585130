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
			for (int i = 0; i < 3; i++) Child(con, "Ice" + i, typeof(AudioSource));
			con.AddComponent<AudioContainer>();
			sounds = con.GetComponentsInChildren<AudioSource>();
			GameObject bar = Host.Prefab(new GameObject("IceBar", typeof(BoostLadderSingleBar)));
			BoostLadderSingleBar barScript = bar.GetComponent<BoostLadderSingleBar>();
			barScript.lightSprites = new[] { Child(bar, "Light", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() };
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

	static AvalancheManager Avalanche (string name, out EndPillarLineBeamState down) {
		GameObject go = new GameObject(name);
		GameObject melt = Child(go, "Melt", typeof(ParticleSystem));
		Child(melt, "Smoke", typeof(ParticleSystem));
		AvalancheBreakDown breakDown = melt.AddComponent<AvalancheBreakDown>();
		breakDown.iceSpriteTr = new[] { Child(go, "Ice", typeof(SpriteRenderer)).transform };
		breakDown.iceSpriteHeight = new[] { 10f };
		Child(go, "Brick", typeof(SpriteRenderer), typeof(AvalancheIceFall));
		GameObject pillar = Child(go, "Pillar", typeof(SpriteRenderer));
		pillar.SetActive(false);
		down = pillar.AddComponent<EndPillarLineBeamState>();
		down.beamRdrs = new SpriteRenderer[0];
		down.energyPar = Child(pillar, "Energy", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		pillar.SetActive(true);
		AvalancheManager ava = go.AddComponent<AvalancheManager>();
		ava.avalancheDelay = 0.5f; ava.downPillarDelay = 0.5f;
		ava.downPillarScript = down;
		return ava;
	}

	// the bottom avalanche starts once A is within 200 of it, the middle one waits, the top one waits for Circle3;
	// the sequence melts the ice, drops the bricks and lights the pillar
	[Fact]
	public void PillarManagerStartsEachAvalancheAtItsHeight () {
		AvalancheManager[] avas = new AvalancheManager[3];
		EndPillarLineBeamState down = null, unused;
		Flight.Build(new Vector3(0f, 0f, 100f), new Vector3(5f, 0f, 100f), fl => {
			avas[0] = Avalanche("Bottom", out down);
			avas[1] = Avalanche("Mid", out unused);
			avas[2] = Avalanche("Top", out unused);
			SnowPillarManager pm = new GameObject("SnowPillarManager").AddComponent<SnowPillarManager>();
			pm.bottomAvaTr = Flight.Mark("BottomAva", 250f);
			pm.midAvaTr = Flight.Mark("MidAva", 1000f);
			pm.avaMangers = avas;
		});
		Transform brick = avas[0].transform.Find("Brick");
		AvalancheBreakDown melt = avas[0].GetComponentInChildren<AvalancheBreakDown>();
		Host.Step();
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(avas, a => a.started));
		Host.Run(0.6f);
		Assert.True(melt.start);
		Assert.Equal(EndPillarLineBeamState.STATE.NONE, down.myState);
		Host.Run(0.5f);
		Assert.Equal(EndPillarLineBeamState.STATE.DARK, down.myState);
		Host.Run(3f);
		Assert.True(melt.finished);
		Assert.True(brick.position.z < 0f);
		Assert.True(down.lineAlpha > 0.5f);
		SnowLevelCircleManager.Circle3Unlocked = true;
		Host.Step();
		Assert.Equal(new[] { true, false, true }, Array.ConvertAll(avas, a => a.started));
		NoErrors();
	}

	// in stage V the shooter lets out a shooting light every 2 s; a pillar bottom within 200 above it shines
	[Fact]
	public void ShootingLightsMakeThePillarBottomsShine () {
		CharacterManager.gameStage = CharacterManager.STAGE.V;
		SpriteRenderer near = null, far = null;
		Host.Build(() => {
			SnowLevelLightShooter shooter = Obj("Shooter").AddComponent<SnowLevelLightShooter>();
			shooter.lightPrefab = Host.Prefab(Obj("shootinglight")).transform;
			near = Obj("Near", new Vector3(0f, 0f, 150f)).AddComponent<SpriteRenderer>();
			far = Obj("Far", new Vector3(0f, 0f, 500f)).AddComponent<SpriteRenderer>();
			near.color = far.color = new Color(1f, 1f, 1f, 0.3f);
			near.gameObject.AddComponent<SnowPillarBottomLight>();
			far.gameObject.AddComponent<SnowPillarBottomLight>();
		});
		Host.Run(1.9f);
		Assert.Null(GameObject.Find("shootinglight(Clone)"));
		Assert.Equal(0.3f, near.color.a, 3);
		Host.Run(1f);
		Assert.Equal("Shooter", GameObject.Find("shootinglight(Clone)").transform.parent.name);
		Assert.True(near.color.a > 0.8f);
		Assert.Equal(0.3f, far.color.a, 3);
		NoErrors();
	}
}
