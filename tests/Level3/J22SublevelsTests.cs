using UnityEngine;
using Xunit;

// J22 Level III sublevels and the dive: symbols charged by the stars activate their sublevel, Level3Manager's
// stage counts the activated sublevels, and the level rises (dives) to bring the next sublevel to the pair.
public class J22SublevelsTests : Level3Test {
	static readonly Vector3 FarA = new Vector3(-60, 0, 990), FarB = new Vector3(60, 0, 990);

	static SpriteRenderer Sprite (string name, Transform parent, Vector3 pos, Sprite sprite, float alpha) {
		SpriteRenderer r = Part(name, parent, pos, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		r.sprite = sprite;
		r.color = new Color(1f, 1f, 1f, alpha);
		return r;
	}

	[Fact]
	public void ChargedSymbolsActivateTheSublevelsTheStageAdvancesAndTheLevelDives () {
		Sprite unlit = NewSprite("unlit"), lit = NewSprite("lit");
		Transform level = null, drawing = null, sun = null, trees = null;
		SpriteRenderer lightUp = null, ulight = null, pattern = null, nextTop = null;
		Level3SublevelManager sub0 = null, sub1 = null;
		FallenStarAuto arch = null;
		constellationPuzzleStar destination = null;
		Flight f = Fly(FarA, FarB, fl => {
			Sounds.Build(5, 100000f);
			new GameObject("Level3Manager", typeof(Level3Manager));
			level = Obj("Level3").transform;
			SubLevel3DiveIn dive = level.gameObject.AddComponent<SubLevel3DiveIn>();
			dive.diveDistance = 20f;
			dive.OriginaldiveSpeed = 10f;
			// sublevel 0: a drawing star runs through its points ahead of the stars
			sub0 = Part("SubLevel0", level, new Vector3(0, 0, 1000), typeof(Level3SublevelManager)).GetComponent<Level3SublevelManager>();
			Transform s0 = Sprite("Symbol0", sub0.transform, Vector3.zero, unlit, 1f).transform;
			s0.gameObject.AddComponent<Lv3SubLevelStatus>();
			Lv3SubLevelActivated act0 = s0.gameObject.AddComponent<Lv3SubLevelActivated>();
			act0.DrawLineStar = true;
			act0.original = lit;
			lightUp = Sprite("LightUp", s0, Vector3.zero, null, 0f);
			drawing = Part("SymbolDrawingStar", s0, Vector3.zero, typeof(ParticleSystem)).transform;
			drawing.gameObject.AddComponent<Lv3SymbolDrawingStar>().Drawpoints = new[] {
				Part("Point0", s0, Vector3.zero).transform, Part("Point1", s0, new Vector3(0, 0, 20)).transform, Part("Point2", s0, new Vector3(20, 0, 20)).transform };
			// sublevel 1, one dive down: a pyramid of two symbol stars and its architecture star
			sub1 = Part("SubLevel1", level, new Vector3(0, -20, 1000), typeof(Level3SublevelManager)).GetComponent<Level3SublevelManager>();
			Transform s1 = Sprite("Symbol1", sub1.transform, Vector3.zero, unlit, 1f).transform;
			s1.gameObject.AddComponent<Lv3SubLevelStatus>();
			Lv3SubLevelActivated act1 = s1.gameObject.AddComponent<Lv3SubLevelActivated>();
			act1.Pyramid = true;
			act1.original = lit;
			act0.nextLightUp = s1.gameObject;
			ulight = Sprite("Ulightup", s1, Vector3.zero, unlit, 0f);
			Transform symbol = Part("Symbol", s1, Vector3.zero).transform;
			foreach (float x in new[] { -10f, 10f }) {
				GameObject star = Part("SymbolStar", symbol, new Vector3(x, 0, 30));
				Part("Sphere_spark", star.transform, Vector3.zero, typeof(ParticleSystem));
				Part("Circle", star.transform, Vector3.zero, typeof(MeshRenderer));
				star.AddComponent<SymbolParamidStar>();
			}
			destination = Part("Constellation", sub1.transform, new Vector3(0, 0, 70), typeof(constellationPuzzleStar)).GetComponent<constellationPuzzleStar>();
			GameObject a = Part("ArchStar", sub1.transform, new Vector3(0, 0, 40), typeof(ParticleSystem), typeof(AudioSource));
			foreach (string c in new[] { "ShortTrail", "Spark", "Sphere_spark", "Core" }) Part(c, a.transform, Vector3.zero, typeof(ParticleSystem));
			Part("Circle", a.transform, Vector3.zero, typeof(MeshRenderer));
			arch = a.AddComponent<FallenStarAuto>();
			arch.ArchitechStar = true;
			arch.destinationTr = destination.transform;
			act1.myStar = a;
			// sublevel 2's symbol and top, shown by sublevel 1
			Transform sub2 = Part("SubLevel2", level, new Vector3(0, -40, 1000)).transform;
			act1.nextSymbol = Part("Symbol", sub2, Vector3.zero);
			pattern = Sprite("Pattern", act1.nextSymbol.transform, Vector3.zero, unlit, 1f);
			nextTop = Sprite("Top", sub2, Vector3.zero, null, 1f);
			act1.nextTop = nextTop.gameObject;
			sun = Obj("Sun").transform;
			sun.gameObject.AddComponent<SunFall>().SubLevel1Z = -6f;
			foreach (string t in new[] { "tree_blur_A", "tree_blur_B-", "tree_lightup_A", "tree_lightup_B" }) Obj(t).AddComponent<SpriteRenderer>();
			trees = Obj("Trees", new Vector3(0, -500, 0)).transform;
			trees.gameObject.AddComponent<Lv3TreeMove>().SubLevel1Y = 6f;
		});
		f.Hold(FarA, FarB, 0.5f);
		Assert.Equal(Level3Manager.Level3Stage.Sublevel0, Level3Manager.myLv3Stage);
		Assert.False(pattern.gameObject.activeInHierarchy);
		Assert.False(nextTop.enabled);

		Vector3 p0 = new Vector3(0, 0, 1000), p1 = new Vector3(0, 0, 1020);
		f.Hold(p0, FarB, 1f);
		Assert.InRange(Vector3.Distance(p1, drawing.position), 0f, 1f); // its last step before the point
		Assert.Equal(0f, lightUp.color.a);
		f.HoldUntil(p1, FarB, () => Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel1, 3f);
		Assert.InRange(Vector3.Distance(new Vector3(20, 0, 1020), drawing.position), 0f, 1f);
		Assert.True(lightUp.color.a >= 1f);
		Assert.True(sub0.SublevelActivated);
		Assert.InRange(CameraTimer("zoomOutTimer"), 4f, 5.5f);

		// the pyramid's pattern lights and fades again; the level waits for the camera before diving
		f.Hold(FarA, FarB, 0.5f);
		Assert.InRange(ulight.color.a, 0.3f, 0.8f);
		f.Hold(FarA, FarB, 2.5f);
		Assert.True(ulight.color.a <= 0f);
		Assert.Same(lit, ulight.sprite);
		Assert.Equal(0f, level.position.y);
		f.Hold(FarA, FarB, 10f);
		Assert.Equal(20f, level.position.y, 3);
		Assert.Equal(-6f, sun.position.z, 0);
		Assert.Equal(6f - 500f, trees.position.y, 0);
		Assert.False(sub1.SublevelActivated);

		f.Hold(new Vector3(-10, 0, 1030), new Vector3(10, 0, 1030), 0.2f);
		Assert.Equal(Level3Manager.Level3Stage.Sublevel2, Level3Manager.myLv3Stage);
		Assert.True(CameraTimer("zoomOutTimer") > 5.5f);
		Assert.True(arch.Archactivated);
		Assert.Equal(FallenStarAuto.STATE.RECHARGING, arch.myState);
		Assert.True(pattern.gameObject.activeInHierarchy);
		Assert.InRange(pattern.color.a, 0.01f, 0.4f);
		Assert.True(nextTop.enabled);
		f.Hold(FarA, FarB, 1f);
		Assert.Equal(FallenStarAuto.STATE.RISING, arch.myState);
		Assert.Equal(1f, arch.brightness, 1);
		Assert.False(destination.isIgnited);
		f.HoldUntil(FarA, FarB, () => destination.isIgnited, 5f);
		Assert.True(Vector3.Distance(arch.transform.position, destination.transform.position) < 10f);
		NoErrors();
	}

	[Fact]
	public void TheLineStarCarriedThroughItsFourPointsUnlocksItsCheckpointAndGate () {
		Sprite unlit = NewSprite("unlit"), lit = NewSprite("lit");
		Lv3LineMoveStar line = null;
		Transform[] points = new Transform[4];
		SpriteRenderer[] patterns = new SpriteRenderer[3];
		ParticleSystem trail = null;
		CheckPointNew checkPoint = null;
		BlackGating gate = null;
		Flight f = Fly(FarA, FarB, fl => {
			Vector3[] at = { new Vector3(0, 0, 1000), new Vector3(0, 0, 1020), new Vector3(20, 0, 1020), new Vector3(20, 0, 1040) };
			for (int i = 0; i < 4; i++) {
				Transform parent = null;
				if (i < 3) {
					patterns[i] = Sprite("Pattern" + i, null, at[i], unlit, 1f);
					Sprite("Ulightup", patterns[i].transform, Vector3.zero, null, 0f);
					parent = patterns[i].transform;
				}
				points[i] = Obj("Point" + i, at[i], parent).transform;
			}
			trail = Obj("LineTrail").AddComponent<ParticleSystem>();
			trail.enableEmission = false;
			checkPoint = Obj("CheckPoint_1", new Vector3(0, 0, 1060)).AddComponent<CheckPointNew>();
			GameObject myst = Obj("Myst", new Vector3(0, 0, 2000));
			Part("Bottom", myst.transform, Vector3.zero);
			Part("Mask", Part("BlackMask", myst.transform, Vector3.zero).transform, Vector3.zero, typeof(SpriteRenderer));
			gate = myst.AddComponent<BlackGating>();
			line = Obj("LineStar", at[0]).AddComponent<Lv3LineMoveStar>();
			line.targetStar1 = points[0];
			line.targetStar2 = points[1];
			line.targetStar3 = points[2];
			line.targetStar4 = points[3];
			line.original = lit;
			line.myparticle = trail.gameObject;
			line.Mycheckpoint = checkPoint.gameObject;
			line.mystTr = myst;
		});
		f.Hold(FarA, FarB, 0.5f);
		Assert.Equal(points[0].position, line.transform.position);
		Assert.False(Lv3LineMoveStar.Levelunlocked);

		for (int i = 0; i < 150 && !Lv3LineMoveStar.Levelunlocked; i++) {
			f.a.position = line.transform.position + new Vector3(3, 0, 0);
			f.b.position = FarB;
			Host.Step();
		}
		Assert.True(Lv3LineMoveStar.Levelunlocked);
		Assert.Equal(points[3].position, line.transform.position);
		Assert.True(checkPoint.isActivated);
		Assert.True(gate.isUnlocked);
		Assert.True(trail.enableEmission);
		f.Hold(FarA, FarB, 1f);
		foreach (SpriteRenderer p in patterns) Assert.Same(lit, p.sprite);
		NoErrors();
	}

	[Fact]
	public void ASublevelLatchesOnceAllItsStatusesFinishAndTheStageCountsSublevelsUpToSublevel5 () {
		Lv3SubLevelStatus[,] status = new Lv3SubLevelStatus[6, 2];
		Level3SublevelManager[] subs = new Level3SublevelManager[6];
		Host.Build(() => {
			new GameObject("Level3Manager", typeof(Level3Manager));
			for (int i = 0; i < 6; i++) {
				subs[i] = Obj("SubLevel" + i).AddComponent<Level3SublevelManager>();
				for (int j = 0; j < 2; j++) status[i, j] = Obj("Symbol" + j, subs[i].transform).AddComponent<Lv3SubLevelStatus>();
			}
		});
		Host.Step();
		status[0, 0].InteractionFinished = true;
		Host.Step();
		Assert.False(subs[0].SublevelActivated);
		Assert.Equal(Level3Manager.Level3Stage.Sublevel0, Level3Manager.myLv3Stage);
		status[0, 1].InteractionFinished = true;
		Host.Run(0.1f);
		Assert.True(subs[0].SublevelActivated);
		Assert.Equal(Level3Manager.Level3Stage.Sublevel1, Level3Manager.myLv3Stage);
		status[0, 0].InteractionFinished = false;
		Host.Run(0.1f);
		Assert.True(subs[0].SublevelActivated);
		Assert.Equal(Level3Manager.Level3Stage.Sublevel1, Level3Manager.myLv3Stage);

		for (int i = 1; i < 6; i++) {
			status[i, 0].InteractionFinished = status[i, 1].InteractionFinished = true;
			Host.Run(0.1f);
			Assert.Equal((Level3Manager.Level3Stage)Mathf.Min(i + 1, 5), Level3Manager.myLv3Stage);
		}
		NoErrors();
	}

	// a symbol star (SymbolActivateStar) as its prefab has it, touched by A at the flight layout
	static SymbolActivateStar SymbolStar (Flight f, Transform destination) {
		GameObject star = Obj("SymbolStar", f.a.position + new Vector3(0f, 0f, 3f));
		star.AddComponent<ParticleSystem>();
		star.AddComponent<AudioSource>();
		foreach (string c in new[] { "ShortTrail", "Spark", "Sphere_spark", "Core" }) Child(star, c, typeof(ParticleSystem));
		Child(star, "Circle", typeof(MeshRenderer));
		SymbolActivateStar s = star.AddComponent<SymbolActivateStar>();
		s.playerTr = new[] { f.a, f.b };
		s.destinationTr = destination;
		return s;
	}

	static readonly Vector3 PairA = new Vector3(0f, 0f, 100f), PairB = new Vector3(4f, 0f, 100f);

	// left to follow, it charges, follows A, then B, and rises to ignite its star
	[Fact]
	public void ASymbolStarFollowsAThenBAndIgnitesItsStar () {
		constellationPuzzleStar target = null;
		SymbolActivateStar star = null;
		Flight f = Flight.Build(PairA, PairB, fl => {
			Sounds.Build();
			target = Obj("Target", new Vector3(0f, 0f, 180f)).AddComponent<constellationPuzzleStar>();
			star = SymbolStar(fl, target.transform);
		});
		bool followedB = false;
		f.HoldUntil(PairA, PairB, () => { followedB |= star.myState == SymbolActivateStar.STATE.FOLLOWING_2; return target.isIgnited; }, 20f);
		Assert.True(followedB);
		NoErrors();
	}

	// sent straight up to a dark binary light star, it lights it, with one sound
	[Fact]
	public void ASymbolStarLightsTheDarkBinaryStarItRisesTo () {
		NewSoundManager sound = null;
		LightStar light = null;
		Flight f = Flight.Build(PairA, PairB, fl => {
			sound = Sounds.Build();
			light = Levels12.Star("Binary", new Vector3(0f, 0f, 180f));
			light.myState = LightStar.STATE.DARK;
			SymbolStar(fl, light.transform).notFollow = true;
		});
		f.HoldUntil(PairA, PairB, () => light.myState != LightStar.STATE.DARK, 15f);
		Assert.Equal(LightStar.STATE.TO_FULL, light.myState);
		f.Hold(PairA, PairB, 2f);
		int shots = 0;
		foreach (AudioSource s in sound.Lv1Lv2Sounds) shots += s.oneShots.Count;
		Assert.Equal(1, shots);
		NoErrors();
	}
}
