using System;
using UnityEngine;
using Xunit;

// J25 Snow blizzard: SnowLevelManager's wind turns and gusts (WindZoneTrigger: PRE, then BLOW) and blows the pair
// sideways; steering against it brakes A and A shields B; Circle3 unlocked ends the blizzard.
public class J25BlizzardTests : GameTest {
	SnowLevelManager slm;

	Flight Snow (float bX, float centreX, Action<Flight> extra) {
		Flight f = Flight.Build(new Vector3(0f, 0f, 100f), new Vector3(bX, 0f, 100f), fl => {
			slm = SnowLayout.Blizzard(centreX);
			extra(fl);
		});
		CharacterManager.gameStage = CharacterManager.STAGE.V;
		CharacterManager.reachGround = true;
		return f;
	}

	float[] BlowAway { get { return Get<float[]>(slm, "blowAwaySp"); } }

	[Fact]
	public void GustThroughPreAndBlowPushesThePairSideways () {
		SnowLevelManager.directionState = SnowLevelManager.DIRECTION.LEFT; // as a previous play left it
		BlizzardSnowParticle par = null;
		SnowCharWarmLightManager warm = null;
		Flight f = Snow(5f, 0f, fl => {
			WindZoneTrigger zone = new GameObject("WindZone").AddComponent<WindZoneTrigger>();
			zone.transform.localScale = new Vector3(100f, 1f, 4000f);
			zone.intervalMin = zone.intervalMax = 1f;
			zone.windDuration = 2f;
			par = new GameObject("Blizzard", typeof(ParticleSystem)).AddComponent<BlizzardSnowParticle>();
			warm = Child(fl.a.gameObject, "WarmLight", typeof(SpriteRenderer)).AddComponent<SnowCharWarmLightManager>();
			warm.Char1 = true;
		});
		Host.Run(1f);
		// the wind turns at once (its timer is out and the pair is past the centre mark less 200): from RIGHT to LEFT
		Assert.Equal(SnowLevelManager.DIRECTION.LEFT, SnowLevelManager.directionState);
		Assert.True(warm.transform.localScale.x > 2.2f); // the warm light grows round the close pair
		float pre = 0f, flicker = 0f;
		for (int i = 0; i < 300 && SnowLevelManager.blowState != SnowLevelManager.BLOW_STATE.BLOW; i++) {
			if (SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.PRE) pre += Time.deltaTime;
			flicker = Math.Max(flicker, Math.Abs(warm.transform.localScale.x - Get<float>(warm, "mySize")));
			Host.Step();
		}
		Assert.InRange(pre, 4.9f, 5.1f);
		Assert.True(flicker > 0.5f); // its size flickers in the gust
		Assert.Equal(300f, SnowLevelManager.windSpeed);
		Assert.Equal(3f, par.GetComponent<ParticleSystem>().playbackSpeed);
		float ax = f.a.position.x, bx = f.b.position.x;
		Host.Run(1f);
		Assert.Equal(80f, SnowLevelManager.windDirectionY);
		Assert.True(BlowAway[0] < -20f && BlowAway[1] < -20f);
		Assert.True(f.a.position.x < ax - 15f && f.b.position.x < bx - 15f);
		Host.Run(1.5f);
		Assert.Equal(SnowLevelManager.BLOW_STATE.TO_NONE, SnowLevelManager.blowState);
		Host.Run(7f);
		Assert.Equal(SnowLevelManager.BLOW_STATE.NONE, SnowLevelManager.blowState);
		NoErrors();
	}

	// with the wind held rightward (the pair far left of the centre), holding Left against it keeps A unblown and
	// its shield up, and A upwind shields B; let go, and A is blown
	[Fact]
	public void SteeringAgainstTheWindBrakesAAndAShieldsB () {
		CharacterWindSheild shield = null;
		Flight f = Snow(5f, 1000f, fl => {
			GameObject go = Child(fl.a.gameObject, "Shield");
			shield = go.AddComponent<CharacterWindSheild>();
			Set(shield, "parentTr", fl.a);
			Set(shield, "movingDustRdr", Child(go, "Dust", typeof(MeshRenderer)).GetComponent<MeshRenderer>());
		});
		Host.Step();
		SnowLevelManager.Blow(3f, 0.5f);
		Host.PressKey(KeyCode.LeftArrow);
		Host.Run(1.5f);
		Assert.Equal(SnowLevelManager.BLOW_STATE.BLOW, SnowLevelManager.blowState);
		Assert.Equal(SnowLevelManager.DIRECTION.RIGHT, SnowLevelManager.directionState);
		Assert.Equal(0f, BlowAway[0]);
		Assert.Equal(0f, BlowAway[1]);
		Assert.True(Get<float>(shield, "alpha") > 0.4f);
		Host.ReleaseKey(KeyCode.LeftArrow);
		Host.Run(1f);
		Assert.True(BlowAway[0] > 20f);
		Assert.True(Get<float>(shield, "alpha") < 0.4f);
		NoErrors();
	}

	// the quiet snow waits out the wind; Circle3 unlocked ends the blizzard and stills the wind; the star light
	// shines once B is 50 ahead of A
	[Fact]
	public void Circle3UnlockedEndsTheBlizzard () {
		ParticleSystem quiet = null;
		SpriteRenderer starLight = null;
		Flight f = Snow(5f, 0f, fl => {
			fl.stormStartMark.position = new Vector3(0f, 0f, 50f);
			foreach (string m in new[] { "Lv3ToLv4Mark", "Lv4ToLv5Mark", "CheckPoint_2", "CheckPoint_3" }) Flight.Mark(m, 1e4f);
			quiet = new GameObject("QuietSnow", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			quiet.gameObject.AddComponent<SnowAppear>().QuietSnow = true;
			starLight = new GameObject("StarLight", typeof(SpriteRenderer), typeof(SnowLvStarLight)).GetComponent<SpriteRenderer>();
		});
		Host.Run(1f);
		Assert.False(SnowLevelManager.SnowBlizzardFinished);
		Assert.Equal(50f, SnowLevelManager.windSpeed);
		Assert.False(quiet.enableEmission);
		Assert.False(starLight.enabled);
		SnowLevelCircleManager.Circle3Unlocked = true;
		f.b.position += new Vector3(0f, 0f, 60f);
		Host.Run(0.5f);
		Assert.True(SnowLevelManager.SnowBlizzardFinished);
		Assert.Equal(0f, SnowLevelManager.windSpeed);
		Assert.True(quiet.enableEmission);
		Assert.True(starLight.enabled && starLight.color.a > 0.2f);
		NoErrors();
	}

	// a blowing wind pushes B sideways while the pair is in its range, and stops once they have left it
	[Fact]
	public void ABlowingWindStopsOnceThePairHasLeftIt () {
		Transform a = null, b = null;
		Host.Build(() => {
			a = Obj("Char1", new Vector3(0f, 0f, 100f)).transform;
			b = Obj("Char2", new Vector3(5f, 0f, 100f)).transform;
			Obj("BlowingWind", new Vector3(0f, 0f, 100f)).AddComponent<BlowingWinds>();
		});
		Host.Run(1f);
		Assert.True(b.position.x > 6f);
		a.position += new Vector3(0f, 0f, 100f);
		b.position += new Vector3(0f, 0f, 100f);
		Host.Run(1f);
		float x = b.position.x;
		Host.Run(2f);
		Assert.Equal(x, b.position.x);
		NoErrors();
	}
}
