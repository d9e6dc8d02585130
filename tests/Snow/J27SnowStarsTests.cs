using System;
using UnityEngine;
using Xunit;

// J27 Snow stars and chargeable stars: the generators take SnowStarAI stars from their pools; a rising star lifts
// the pair, a falling star is saved by a star that comes within 15; InteractStar and FallingStarToSnow charge when
// touched, follow A then B, boost both and ignite their constellation star, with a magic sound.
// Their older kin: SnowRisingStar rises to the station, ActiveFallenStar is freed by its dark cloud.
public class J27SnowStarsTests : GameTest {
	static GameObject SnowStar (string name) {
		GameObject star = new GameObject(name, typeof(SnowStarAI));
		star.SetActive(false);
		Child(star, "BlueTrail", typeof(ParticleSystem));
		foreach (string s in new[] { "StarShape", "StarCore", "LightYellow", "LightYellowCore" }) Child(star, s, typeof(SpriteRenderer));
		star.SetActive(true);
		return star;
	}

	static Flight Snow (Action<Flight> extra) {
		Flight f = Flight.Build(new Vector3(0f, 0f, 100f), new Vector3(5f, 0f, 100f), fl => {
			Flight.Mark("StageV-VI", 1e4f);
			Flight.Mark("SnowPillarTop", 1e4f);
			extra(fl);
		});
		CharacterManager.gameStage = CharacterManager.STAGE.V;
		return f;
	}

	// falling stars come from the pool as soon as the camera is in the generator's span; the rising generator
	// waits for the blizzard's end; a falling star A comes within 15 of is saved and rises
	[Fact]
	public void GeneratorsTakeStarsFromTheirPoolsAndAFallingStarIsSaved () {
		Flight f = Snow(fl => {
			FallingStarGenerator fall = new GameObject("FallGen").AddComponent<FallingStarGenerator>();
			fall.transform.localScale = new Vector3(1f, 1f, 1e4f);
			fall.fallingStarPrefab = Host.Prefab(SnowStar("FallingStar")).transform;
			fall.durationMin = fall.durationMax = 0.5f;
			new GameObject("RiseGen").AddComponent<RisingStarGenerator>().RisingStarPrefab = Host.Prefab(SnowStar("RisingStar")).transform;
		});
		Host.Run(1.2f);
		SnowStarAI[] stars = UnityEngine.Object.FindObjectsOfType<SnowStarAI>();
		Assert.Equal(2, stars.Length);
		Assert.All(stars, s => Assert.Equal(SnowStarAI.STATE.FALL, s.myState));
		SnowStarAI saved = stars[0];
		f.a.position = new Vector3(saved.transform.position.x + 5f, 0f, saved.transform.position.z);
		Host.Step();
		Assert.Equal(SnowStarAI.STATE.RISING, saved.myState);
		Assert.Equal(SnowStarAI.STATE.FALL, stars[1].myState);

		SnowLevelManager.SnowBlizzardFinished = true;
		Host.Run(15f);
		SnowStarAI rising = Array.Find(UnityEngine.Object.FindObjectsOfType<SnowStarAI>(), s => s.name == "RisingStar(Clone)");
		Assert.Equal(SnowStarAI.STATE.RISING, rising.myState);
		NoErrors();
	}

	// a rising star by the pair takes it along (at least 2 s once it follows), and lets go when B is far from it
	[Fact]
	public void RisingStarLiftsThePairWhileBothAreNear () {
		SnowStarAI star = null;
		Flight f = Snow(fl => {
			star = SnowStar("RisingStar").GetComponent<SnowStarAI>();
			star.transform.position = new Vector3(2f, 0f, 80f);
		});
		Host.Run(1f);
		Assert.Equal(SnowStarAI.STATE.RISING, star.myState);
		Assert.True(Get<float>(star, "playerLiftSp") > 3f);
		f.b.position += new Vector3(200f, 0f, 0f);
		Host.Run(3f);
		Assert.Equal(0f, Get<float>(star, "playerLiftSp"));
		NoErrors();
	}

	// a star that followed the pair, rose away and went back to its pool follows the pair again when taken again
	[Fact]
	public void AReusedRisingStarFollowsThePairAgain () {
		GameObject prefab = null;
		Flight f = Snow(fl => prefab = Host.Prefab(SnowStar("RisingStar")));
		PoolManager.instance.CreatePool(prefab, 1);
		for (int run = 0; run < 2; run++) {
			SnowStarAI star = PoolManager.instance.ReuseObject(prefab, f.a.position + new Vector3(2f, 0f, -20f), Quaternion.identity).GetComponent<SnowStarAI>();
			star.SetupRisingStar();
			Host.Run(5f);
			Assert.InRange(star.transform.position.z - f.a.position.z, -10f, 10f);
			Until(() => !star.gameObject.activeSelf, 30f);
		}
		NoErrors();
	}

	// touched by A it charges for 1 s, then follows A, then B, boosting both while they are close, and rises to
	// ignite its constellation star; a magic sound plays 0.5 s into the follow
	[Theory]
	[InlineData(typeof(InteractStar))]
	[InlineData(typeof(FallingStarToSnow))]
	public void ChargeableStarFollowsAThenBAndIgnitesItsStar (Type type) {
		SetStatic(typeof(CharacterManager), "hitForceEnd", new bool[2]);
		Transform a = null, b = null, star = null;
		constellationPuzzleStar target = null;
		Host.Build(() => {
			a = Obj("Char1", new Vector3(0f, 0f, 0f)).transform;
			b = Obj("Char2", new Vector3(4f, 0f, 0f)).transform;
			target = Obj("Target", new Vector3(0f, 0f, 80f)).AddComponent<constellationPuzzleStar>();
			star = Obj("Star", new Vector3(0f, 0f, 5f)).transform;
			star.gameObject.AddComponent<ParticleSystem>();
			foreach (string c in new[] { "ShortTrail", "Spark", "Sphere_spark", "Core", "Snow", "SnowTrail" }) Child(star.gameObject, c, typeof(ParticleSystem));
			Child(star.gameObject, "Circle", typeof(MeshRenderer));
			GameObject magic = Child(star.gameObject, "Container_Magic");
			for (int i = 0; i < 3; i++) Child(magic, "Magic" + i, typeof(AudioSource));
			magic.AddComponent<AudioContainer>();
			Component c2 = star.gameObject.AddComponent(type);
			Set(c2, "playerTr", new[] { a, b });
			Set(c2, "destinationTr", target.transform);
		});
		Component s = star.GetComponent(type.Name);
		Func<string> state = () => Get<object>(s, "myState").ToString();
		Host.Step();
		Assert.Equal("RECHARGING", state());
		Host.Run(1.1f);
		Assert.Equal("FOLLOWING_1", state());
		Host.Run(0.6f);
		Assert.Equal(1, Array.FindAll(star.GetComponentsInChildren<AudioSource>(), x => x.playCount == 1).Length);
		bool followedB = false;
		for (int i = 0; i < 600 && !target.isIgnited; i++) { Host.Step(); followedB |= state() == "FOLLOWING_2"; }
		Assert.True(followedB);
		Assert.True(target.isIgnited);
		Assert.True(a.position.z > 5f && b.position.z > 5f);
		Assert.False(star.Find("Core").GetComponent<ParticleSystem>().enableEmission);
		Host.Run(5.1f);
		Assert.True(star == null);
		NoErrors();
	}

	// a rising snow star that took the pair along leaves B and turns to the station, where it is counted
	[Fact]
	public void ARisingSnowStarTurnsToTheStationAndIsCounted () {
		Transform star = null;
		Host.Build(() => {
			Obj("Char1", new Vector3(0f, 0f, 100f));
			Obj("Char2", new Vector3(20f, 0f, 100f));
			Obj("StationTarget_Top", new Vector3(-200f, 0f, 400f));
			Obj("StormStartMark", new Vector3(0f, 0f, 1e4f));
			Obj("Lv4ToLv5Mark", new Vector3(0f, 0f, 1e4f));
			star = Obj("RisingStar", new Vector3(0f, 0f, 90f)).transform;
			star.gameObject.AddComponent<ParticleSystem>();
			Child(star.gameObject, "RisingStarBackLight", typeof(SpriteRenderer));
			star.gameObject.AddComponent<SnowRisingStar>();
		});
		CharacterManager.gameStage = CharacterManager.STAGE.V;
		SnowRisingStar s = star.GetComponent<SnowRisingStar>();
		Until(() => s.myState == SnowRisingStar.STATE.RISING, 10f);
		Until(() => star == null, 20f);
		Assert.Equal(1, SnowStationManager.StationEnergy);
		NoErrors();
	}

	// a star held in a dark cloud: once the cloud stops, it follows B and rises away, and keeps rising
	[Fact]
	public void AStarFreedFromItsDarkCloudFollowsBAndKeepsRising () {
		Transform a = null, b = null, star = null;
		ParticleSystem cloud = null;
		Host.Build(() => {
			a = Obj("Char1", new Vector3(-20f, 0f, 100f)).transform;
			b = Obj("Char2", new Vector3(0f, 0f, 100f)).transform;
			cloud = Obj("DarkCloud", new Vector3(0f, 0f, 130f)).AddComponent<ParticleSystem>();
			star = Obj("Star", new Vector3(0f, 0f, 130f)).transform;
			star.gameObject.AddComponent<ParticleSystem>();
			foreach (string c in new[] { "ShortTrail", "Spark", "Sphere_spark" }) Child(star.gameObject, c, typeof(ParticleSystem));
			Child(star.gameObject, "Circle", typeof(MeshRenderer));
			ActiveFallenStar s = star.gameObject.AddComponent<ActiveFallenStar>();
			s.playerTr = new[] { a, b };
			s.activedarkcloud = cloud.transform;
		});
		Func<string> state = () => Get<object>(star.GetComponent<ActiveFallenStar>(), "myState").ToString();
		Host.Run(1f);
		Assert.Equal("NONE", state());
		cloud.enableEmission = false;
		Until(() => state() == "RISING", 10f);
		Host.Run(3f);
		Assert.Equal("RISING", state());
		Assert.True(star.position.z > b.position.z + 10f);
		NoErrors();
	}
}
