using System;
using UnityEngine;
using Xunit;

// J21 Level III buildings: the Lights of a building's constellation light under the stars; when they are all lit
// the building lights, its music rises and the minimap shows it.
public class J21BuildingsTests : Level3Test {
	static readonly Vector3 FarA = new Vector3(-80, 0, 1000), FarB = new Vector3(80, 0, 1000);
	Flight f;
	LightUpBuilding building;
	Lv3SubLevelStatus previous;
	AudioSource[] music;
	NewSoundManager sounds;
	GameObject map, norm;
	CameraAttractor attractor;

	// a building at z 1000 revealed by the sublevel before it (finished or not), with the lights the test adds
	void Build (bool previousFinished, Action<Transform> addLights) {
		f = Fly(FarA, FarB, fl => {
			sounds = Sounds.Build(5, 100000f);
			music = BuildingMusics(1);
			GameObject sub = Obj("SubLevel0", new Vector3(0, 0, 900));
			sub.AddComponent<Level3SublevelManager>();
			previous = Part("Symbol", sub.transform, Vector3.zero, typeof(Lv3SubLevelStatus)).GetComponent<Lv3SubLevelStatus>();
			previous.InteractionFinished = previousFinished;
			GameObject root = Obj("Building0", new Vector3(0, 0, 1000));
			root.AddComponent<Level3BuildingMusic>().buildingNumber = 0;
			GameObject b = Part("Building", root.transform, Vector3.zero);
			norm = Part("Norm", b.transform, Vector3.zero, typeof(SpriteRenderer));
			norm.AddComponent<Lv3BuildingSpriteAlpha>().mySpriteType = Lv3BuildingSpriteAlpha.SPRITE_TYPE.NORM;
			attractor = Part("CameraAttractor", b.transform, Vector3.zero, typeof(CameraAttractor)).GetComponent<CameraAttractor>();
			addLights(Part("Lights", Part("Constellation", b.transform, Vector3.zero).transform, Vector3.zero).transform);
			building = b.AddComponent<LightUpBuilding>();
			b.AddComponent<RevealInvisibleBuilding>().previousSubLv = sub.transform;
			map = Obj("MiniMapBuilding0");
			map.AddComponent<SpriteRenderer>();
			map.AddComponent<MiniMapLit>().buildingTr = root.transform;
			Part("flash", map.transform, Vector3.zero, typeof(SpriteRenderer));
		});
	}

	static Lights Light (Transform parent, Vector3 pos, Lights.TRIGGER trigger) {
		Lights l = Part("Light" + trigger, parent, pos, typeof(SpriteRenderer)).AddComponent<Lights>();
		l.autoTrigger = trigger;
		l.autoFading = true;
		return l;
	}

	int Lv3SoundsPlayed () {
		int n = 0;
		foreach (AudioSource s in sounds.transform.Find("Lv3Sounds").GetComponentsInChildren<AudioSource>()) n += s.oneShots.Count;
		return n;
	}

	[Fact]
	public void LightsUnderTheStarsLightTheBuildingItsMusicAndTheMinimap () {
		Lights la = null, lb = null, both = null;
		Build(true, ls => {
			la = Light(ls, new Vector3(0, 0, 0), Lights.TRIGGER.A);
			lb = Light(ls, new Vector3(12, 0, 0), Lights.TRIGGER.B);
			both = Light(ls, new Vector3(6, 0, 0), Lights.TRIGGER.BOTH);
		});
		Vector3 atA = new Vector3(0, 0, 1000), atB = new Vector3(12, 0, 1000);
		f.Hold(FarA, FarB, 0.3f);
		Assert.Equal(LightUpBuilding.STATE.DARK, building.myState);
		Assert.Equal(Lights.STATE.DARK, la.myState);
		Assert.True(attractor.active);
		Assert.Equal(0.2f, Alpha(map), 3);

		f.Hold(atA, FarB, 1f);
		Assert.Equal(Lights.STATE.FULL, la.myState);
		Assert.Equal(Lights.STATE.DARK, both.myState);
		Assert.Equal(LightUpBuilding.STATE.DARK, building.myState);
		Assert.Equal(1, Lv3SoundsPlayed());
		Assert.InRange(music[0].volume, 0.5f / 9f, 0.5f / 9f + 0.004f); // one light of three: (1/3)² of half volume

		f.Hold(FarA, FarB, 0.4f);
		Assert.Equal(Lights.STATE.FULL, la.myState);
		f.Hold(FarA, FarB, 0.2f);
		Assert.Equal(Lights.STATE.DARK, la.myState);

		f.Hold(atA, atB, 2f / 30f);
		Assert.Equal(LightUpBuilding.STATE.FULL, building.myState);
		Assert.InRange(CameraTimer("zoomOutTimer"), 4.9f, 5f);
		Assert.False(attractor.active);

		f.Hold(atA, atB, 5f);
		Assert.InRange(music[0].volume, 0.5f, 0.504f);
		AudioClip lightUp = sounds.transform.Find("Lv3BuildingLightUpSound").GetComponent<AudioSource>().clip;
		Assert.Equal(new[] { lightUp }, sounds.GetComponent<AudioSource>().oneShots);
		Assert.Equal(1f, Alpha(norm));
		Assert.Equal(1f, Alpha(map));
		Assert.InRange(Alpha(map.transform.Find("flash").gameObject), 0.6f, 0.8f);
		NoErrors();
	}

	[Fact]
	public void BothWantsTheTwoStarsEitherTakesOneAndBIgnoresA () {
		Lights both = null, either = null, onlyB = null;
		Build(true, ls => {
			both = Light(ls, new Vector3(0, 0, 0), Lights.TRIGGER.BOTH);
			either = Light(ls, new Vector3(0, 0, 4), Lights.TRIGGER.EITHER);
			onlyB = Light(ls, new Vector3(4, 0, 0), Lights.TRIGGER.B);
		});
		Vector3 a = new Vector3(0, 0, 1002), b = new Vector3(3, 0, 1002);
		f.Hold(a, FarB, 0.3f);
		Assert.Equal(Lights.STATE.DARK, both.myState);
		Assert.Equal(Lights.STATE.FULL, either.myState);
		Assert.Equal(Lights.STATE.DARK, onlyB.myState);
		f.Hold(a, b, 0.1f);
		Assert.Equal(Lights.STATE.FULL, both.myState);
		Assert.Equal(Lights.STATE.FULL, onlyB.myState);
		Assert.Equal(LightUpBuilding.STATE.FULL, building.myState);
	}

	[Fact]
	public void AHiddenBuildingCannotBeLitUntilTheSublevelBeforeItIsActivated () {
		Lights la = null;
		Build(false, ls => la = Light(ls, Vector3.zero, Lights.TRIGGER.A));
		Vector3 atA = new Vector3(0, 0, 1000);
		f.Hold(atA, FarB, 1f);
		Assert.Equal(LightUpBuilding.STATE.NONE, building.myState);
		Assert.Equal(Lights.STATE.NONE, la.myState);
		Assert.False(attractor.active);
		Assert.Equal(0f, Alpha(map));
		Assert.Equal(0, Lv3SoundsPlayed());

		previous.InteractionFinished = true;
		f.Hold(atA, FarB, 0.2f);
		Assert.Equal(Lights.STATE.FULL, la.myState);
		Assert.Equal(LightUpBuilding.STATE.FULL, building.myState);
	}

	[Fact]
	public void AConjugatedPairLightsWhenBothHalvesAreLitAndThenStaysLit () {
		Lights la = null, lb = null, pair = null;
		Build(true, ls => {
			la = Light(ls, new Vector3(0, 0, 0), Lights.TRIGGER.A);
			lb = Light(ls, new Vector3(20, 0, 0), Lights.TRIGGER.B);
			pair = Light(ls, new Vector3(10, 0, -40), Lights.TRIGGER.NONE);
			LightsForTwoManager two = pair.gameObject.AddComponent<LightsForTwoManager>();
			two.aLightTr = la.transform;
			two.bLightTr = lb.transform;
			two.isConjugated = true;
		});
		Vector3 atA = new Vector3(0, 0, 1000), atB = new Vector3(20, 0, 1000);
		f.Hold(atA, FarB, 0.3f);
		Assert.Equal(Lights.STATE.FULL, la.myState);
		Assert.Equal(Lights.STATE.DARK, pair.myState);
		f.Hold(FarA, FarB, 2f / 30f);
		Assert.Equal(Lights.STATE.DARK, la.myState);

		f.Hold(atA, atB, 0.2f);
		Assert.Equal(Lights.STATE.FULL, pair.myState);
		f.Hold(FarA, FarB, 1f);
		Assert.Equal(Lights.STATE.FULL, la.myState);
		Assert.Equal(Lights.STATE.FULL, lb.myState);
		Assert.Equal(LightUpBuilding.STATE.FULL, building.myState);
	}
}
