using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using L = Levels12;
using CC = CharControl_upanddown2;

// J18 Level I: tree stars light root first and wake their gate star; B flying into town clouds is hit, thunders,
// flashes and clears them with a short rain.
public class J18TreeStarsAndCloudsTests : GameTest {
	Flight f;
	NewSoundManager sound;
	Image flash;

	void Build (System.Action<Flight> extra, bool withSound = true) {
		f = Flight.Build(new Vector3(-3f, 0f, 100f), new Vector3(3f, 0f, 100f), fl => {
			if (withSound) sound = Sounds.Build(6, 0f, 1000f);
			flash = Flash();
			extra(fl);
		});
		CharacterManager.gameStage = CharacterManager.STAGE.I;
	}

	// a tree star under branch/tree: its light child (with a front halo or not) and its bright mask
	static TreeActiveStar TreeStar (Transform tree, Vector3 pos, bool halo, TreeActiveStar parentStar = null) {
		Transform star = L.Child(L.Child(tree, "Branch"), "Star");
		star.position = pos;
		star.gameObject.AddComponent<SpriteRenderer>();
		L.Sound(star);
		Transform light = L.Child(star, "TreeActiveStar");
		if (halo) L.Child(light, "Light_Front").gameObject.AddComponent<SpriteRenderer>();
		L.Child(star, "treeBrightMask").gameObject.AddComponent<SpriteRenderer>();
		TreeActiveStar script = star.gameObject.AddComponent<TreeActiveStar>();
		Set(script, "parentStarScript", parentStar);
		return script;
	}

	static Material Mask (TreeActiveStar s) { return s.transform.Find("treeBrightMask").GetComponent<SpriteRenderer>().material; }

	[Fact]
	public void StarNearATreeStarWakesItLightsItAfterItsRootAndWakesTheGateStar () {
		TreeActiveStar root = null, leaf = null;
		LightStar gate = null;
		Build(fl => {
			Transform tree = new GameObject("Tree").transform;
			root = TreeStar(tree, new Vector3(40f, 0f, 150f), true);
			leaf = TreeStar(tree, new Vector3(0f, 0f, 140f), true, root);
			gate = L.Star("GateStar", new Vector3(0f, 0f, 400f), true);
			leaf.TargetGate = gate.transform;
		});
		Host.Frames(3);
		Assert.Equal(TreeActiveStar.MY_STATE.DARK, leaf.myState);

		f.Hold(new Vector3(0f, 0f, 120f), new Vector3(0f, 0f, 125f), 1f / 30f);
		Assert.Equal(TreeActiveStar.MY_STATE.TRANSMITTINT_ENERGY, leaf.myState);
		Host.Run(2.1f);
		Assert.Equal(TreeActiveStar.MY_STATE.WAIT_TO_LIGHT, leaf.myState);
		Assert.Equal(5f, GetStatic<float>(typeof(CameraManager), "zoomAmount"));
		Assert.True(GetStatic<float>(typeof(CameraManager), "zoomTimer") > 2.5f);
		int played = 0;
		foreach (AudioSource s in sound.Lv1Lv2Sounds) played += s.oneShots.Count;
		Assert.Equal(1, played);

		var order = new List<TreeActiveStar.MY_STATE>();
		for (int i = 0; i < 240 && leaf.myState != TreeActiveStar.MY_STATE.FINIHSED; i++) {
			Host.Step();
			if (leaf.myState == TreeActiveStar.MY_STATE.LIGHTING_UP && order.Count == 0) order.Add(root.myState);
		}
		Assert.Equal(new[] { TreeActiveStar.MY_STATE.FINIHSED }, order);
		Assert.Equal(TreeActiveStar.MY_STATE.FINIHSED, leaf.myState);
		Assert.Equal(1f, leaf.GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1f, leaf.transform.Find("TreeActiveStar/Light_Front").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1f, Mask(leaf).GetFloat("_AlphaPivot"));
		Assert.Equal(1f, Mask(leaf).GetColor("_TintColor").a);
		Assert.Equal(LightStar.STATE.DARK, gate.myState);
		Assert.Contains(gate.GetComponent<AudioSource>().clip, sound.GetComponent<AudioSource>().oneShots);
		NoErrors();
	}

	[Fact]
	public void TreeStarWithoutFrontHaloStillLightsAndWakesItsGate () {
		TreeActiveStar star = null;
		LightStar gate = null;
		Build(fl => {
			star = TreeStar(new GameObject("Tree").transform, new Vector3(0f, 0f, 140f), false);
			gate = L.Star("GateStar", new Vector3(0f, 0f, 400f), true);
			star.TargetGate = gate.transform;
		});
		f.Hold(new Vector3(-2f, 0f, 130f), new Vector3(2f, 0f, 130f), 1f / 30f);
		Host.Run(6f);
		Assert.Equal(TreeActiveStar.MY_STATE.FINIHSED, star.myState);
		Assert.Equal(LightStar.STATE.DARK, gate.myState);
		NoErrors();
	}

	[Fact]
	public void BFlyingIntoCloudsIsHitThundersWithoutRepeatFlashesAndClearsThemWithRain () {
		ClearDarkCloud[] clouds = new ClearDarkCloud[4];
		AudioSource[] thunder = null;
		Build(fl => {
			thunder = L.Container("Container_Thunder", 2);
			for (int i = 0; i < clouds.Length; i++) clouds[i] = L.Cloud(new Vector3(0f, 0f, 200f + 20f * i));
			clouds[3].clearable = false;
		});
		Host.Step();
		var played = new List<int>();
		for (int i = 0; i < clouds.Length; i++) {
			CC.hittingInitial = false;
			int before = thunder[0].playCount;
			f.Hold(new Vector3(30f, 0f, 150f), clouds[i].transform.position, 2f / 30f);
			Assert.True(CC.hittingInitial);
			Assert.True(flash.enabled);
			Assert.True(flash.color.a > 0f);
			played.Add(thunder[0].playCount > before ? 0 : 1);
		}
		Assert.Equal(4, thunder[0].playCount + thunder[1].playCount);
		Assert.Equal(played[0] == 0 ? new[] { 0, 1, 0, 1 } : new[] { 1, 0, 1, 0 }, played);
		for (int i = 0; i < 3; i++) {
			Assert.False(clouds[i].GetComponent<ParticleSystem>().enableEmission);
			Assert.False(clouds[i].GetComponent<Collider>().enabled);
		}
		Assert.True(clouds[3].GetComponent<Collider>().enabled);
		Assert.True(clouds[3].GetComponent<ParticleSystem>().enableEmission);
		ParticleSystem rain = clouds[2].transform.Find("Rain").GetComponent<ParticleSystem>();
		Assert.Equal(200f, rain.emissionRate);
		Host.Run(1.2f);
		Assert.Equal(0f, rain.emissionRate);
		NoErrors();
	}

	[Fact]
	public void CircleShowsWhileThePairIsCloseInADarkCloudAndBIsHitOnceItsTimeInsideRunsOut () {
		DarkCloudCircle cloud = null;
		Transform circle = null;
		Build(fl => {
			cloud = L.Trigger("DarkCloud", new Vector3(0f, 0f, 200f), 10f).AddComponent<DarkCloudCircle>();
			circle = new GameObject("LightCircle", typeof(MeshRenderer), typeof(SphereCollider)).transform;
			circle.gameObject.AddComponent<LightCircle>().playerTr = new[] { fl.a, fl.b };
			circle.GetComponent<LightCircle>().CircleRange = 5f;
			cloud.myCircle = circle;
			cloud.darkcloudTime = 2f;
		});
		f.Hold(new Vector3(-1f, 0f, 150f), new Vector3(1f, 0f, 150f), 0.1f);
		Assert.False(circle.GetComponent<Renderer>().enabled);
		f.Hold(new Vector3(-1f, 0f, 196f), new Vector3(1f, 0f, 200f), 1f);
		Assert.True(circle.GetComponent<Renderer>().enabled);
		Assert.True(circle.localScale.x < 1f);
		Assert.False(CC.hittingInitial);
		// A flies on out of the cloud while B stays in it past its time
		f.Hold(new Vector3(-1f, 0f, 220f), new Vector3(1f, 0f, 200f), 1.2f);
		Assert.True(CC.hittingInitial);
		NoErrors();
	}

	[Fact]
	public void NebulaCountsOnlyHitsOnAnUnhitBUntilThePrototypeEnds () {
		Nubula nebula = null;
		Build(fl => {
			nebula = L.Trigger("Nebula", new Vector3(0f, 0f, 200f), 30f).AddComponent<Nubula>();
			L.Child(nebula.transform, "SafeNet").position = new Vector3(0f, 0f, 240f);
			nebula.bTr = fl.b;
		}, false);
		CC.isHit = true;
		f.Hold(new Vector3(-1f, 0f, 195f), new Vector3(1f, 0f, 200f), 10f);
		Assert.Equal(0, Get<int>(nebula, "hitTimes"));
		Assert.True(CC.hittingInitial);
		CC.isHit = false;
		for (int i = 0; i < 60 && CC.myEndState == CC.EndState.NONE; i++) f.Hold(new Vector3(-1f, 0f, 195f), new Vector3(1f, 0f, 200f), 1f);
		Assert.Equal(CC.EndState.FALL, CC.myEndState);
		Assert.Equal(3, Get<int>(nebula, "hitTimes"));
		NoErrors();
	}

	[Fact]
	public void IslandLightsUpNearAStarOnlyOnceTheFlightHasBegun () {
		SpriteRenderer island = null;
		Build(fl => {
			island = new GameObject("Island", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			island.transform.position = new Vector3(0f, 0f, 30f);
			island.gameObject.AddComponent<LightUpIsland>();
		}, false);
		CharacterManager.gameStage = CharacterManager.STAGE.PRE;
		f.Hold(new Vector3(0f, 0f, 25f), new Vector3(60f, 0f, 25f), 0.5f);
		Assert.Equal(CharacterManager.STAGE.PRE, CharacterManager.gameStage);
		Assert.Equal(0.6f, island.color.a);
		CharacterManager.gameStage = CharacterManager.STAGE.I;
		f.Hold(new Vector3(0f, 0f, 25f), new Vector3(60f, 0f, 25f), 0.5f);
		Assert.Equal(1f, island.color.a, 1);
		NoErrors();
	}
}
