using System;
using UnityEngine;
using Xunit;

// J27 Snow stars and chargeable stars: the generators take SnowStarAI stars from their pools; a rising star lifts
// the pair, a falling star is saved by a star that comes within 15; InteractStar and FallingStarToSnow charge when
// touched, follow A then B, boost both and ignite their constellation star, with a magic sound.
public class J27SnowStarsTests : GameTest {
	static GameObject SnowStar (string name) {
		GameObject star = new GameObject(name, typeof(SnowStarAI));
		star.SetActive(false);
		SnowLayout.Child(star, "BlueTrail", typeof(ParticleSystem));
		foreach (string s in new[] { "StarShape", "StarCore", "LightYellow", "LightYellowCore" }) SnowLayout.Child(star, s, typeof(SpriteRenderer));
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
		SnowLevelManager.SnowBlizzardFinished = false;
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
}
