using UnityEngine;
using Xunit;
using L = Levels12;

// J20 Level II: a woken bottom light star draws B to it; each star B lights goes full after its delay and wakes
// the stars linked above it; the top star opens checkpoint 1 and unlocks the black myst gate.
public class J20LightStarChainTests : GameTest {
	Flight f;
	NewSoundManager sound;

	void Build (System.Action<Flight> extra) {
		f = Flight.Build(new Vector3(-3f, 0f, 100f), new Vector3(3f, 0f, 100f), fl => {
			sound = Sounds.Build(6, 0f, 1000f);
			extra(fl);
		});
		CharacterManager.gameStage = CharacterManager.STAGE.II;
	}

	[Fact]
	public void WokenBottomStarLightsTheChainUpToCheckpointOneAndTheMystGate () {
		LightStar bottom = null, mid = null, top = null;
		CheckPointNew checkPoint = null;
		BlackGating gate = null;
		Build(fl => {
			bottom = L.Star("Bottom", new Vector3(0f, 0f, 150f), true);
			mid = L.Star("Mid", new Vector3(0f, 0f, 200f));
			top = L.Star("Top", new Vector3(0f, 0f, 250f), false, true);
			GameObject line = Host.Prefab(new GameObject("GroundLine", typeof(LineRenderer), typeof(LineFadeIn)));
			L.Child(line.transform, "top");
			L.Child(line.transform, "bottom");
			bottom.gameObject.AddComponent<GateLineToEarth>().linePrefab = line.transform;
			checkPoint = new GameObject("CheckPoint_1").AddComponent<CheckPointNew>();
			checkPoint.transform.position = new Vector3(0f, 0f, 260f);
			gate = new GameObject("BlackGate").AddComponent<BlackGating>();
			L.Child(gate.transform, "Bottom").position = new Vector3(0f, 0f, 235f);
			L.Child(L.Child(gate.transform, "BlackMask"), "Mask").gameObject.AddComponent<SpriteRenderer>();
			top.gameObject.AddComponent<ActivateCheckPoint1>().blackMystTr = gate.transform;
		});
		Host.Frames(3);
		Assert.Equal(LightStar.STATE.NONE, bottom.myState);
		Assert.False(bottom.GetComponent<IntentionTarget>().enabled);
		Assert.Null(GameObject.Find("GroundLine(Clone)"));

		bottom.myState = LightStar.STATE.DARK;
		Until(() => CharacterManager.AIState == CharacterManager.AISTATE.INTENT, 2f);
		Assert.True(bottom.GetComponent<IntentionTarget>().enabled);
		Transform ground = GameObject.Find("GroundLine(Clone)").transform;
		Assert.Equal(296f, ground.localScale.z);
		Assert.True(ground.GetComponent<LineRenderer>().startColor.a > 0f);

		// B flies to the dark star it is drawn to and lights it
		Until(() => bottom.myState == LightStar.STATE.TO_FULL, 5f);
		Assert.True(Utility.Distance2D(f.b, bottom.transform) < 31f);
		Host.Step();
		Assert.False(bottom.GetComponent<IntentionTarget>().enabled);
		Host.Run(2.2f);
		Assert.False(LightStar.Level2Unlocked);
		Assert.Equal(LightStar.STATE.NONE, mid.myState);
		Until(() => bottom.myState == LightStar.STATE.FULL, 2f);
		Assert.True(LightStar.Level2Unlocked);
		Assert.Equal(LightStar.STATE.DARK, mid.myState);
		Assert.Equal(LightStar.STATE.NONE, top.myState);
		Assert.Contains(sound.Lv2GatingSound.clip, sound.GetComponent<AudioSource>().oneShots);
		Assert.True(GetStatic<float>(typeof(CameraManager), "zoomOutTimer") > 8f);

		Until(() => mid.myState == LightStar.STATE.TO_FULL, 6f);
		Assert.True(Utility.Distance2D(f.b, mid.transform) < 11f);
		Until(() => top.myState == LightStar.STATE.DARK, 3f);
		Until(() => mid.myState == LightStar.STATE.FULL, 1f);

		// inside the locked gate, B is in the myst
		Until(() => f.b.position.z > 235f, 6f);
		Host.Step();
		Assert.True(CharacterManager.isInMyst);
		Until(() => top.myState == LightStar.STATE.FULL, 6f);
		Host.Run(0.8f);
		Assert.False(checkPoint.isActivated);
		Assert.False(gate.isUnlocked);
		Host.Run(0.4f);
		Assert.True(checkPoint.isActivated);
		Assert.True(gate.isUnlocked);
		Assert.Equal(260f, CharacterManager.checkPointZPos);
		f.Hold(new Vector3(-3f, 0f, 240f), new Vector3(3f, 0f, 240f), 10f / 30f);
		Assert.False(CharacterManager.isInMyst);

		// near a full star the pair is in its light; below it they rise faster
		Assert.True(CharacterManager.isInLight);
		Assert.Equal(2f, SlowModManager.upSpMod);
		NoErrors();
	}

	[Fact]
	public void StarBHasLeft250BehindWakesByItselfButABottomStarWaitsForItsTreeStar () {
		LightStar star = null, bottom = null;
		Build(fl => {
			star = L.Star("Star", new Vector3(0f, 0f, 100f));
			bottom = L.Star("Bottom", new Vector3(20f, 0f, 100f), true);
			star.transform.localScale = bottom.transform.localScale = 2f * Vector3.one;
		});
		f.Hold(new Vector3(-3f, 0f, 110f), new Vector3(3f, 0f, 340f), 3f);
		Assert.Equal(LightStar.STATE.NONE, star.myState);
		f.Hold(new Vector3(-3f, 0f, 110f), new Vector3(3f, 0f, 360f), 1f);
		Assert.Equal(LightStar.STATE.DARK, star.myState);
		Assert.Equal(LightStar.STATE.NONE, bottom.myState);
		NoErrors();
	}

	[Fact]
	public void InTwoPlayerModeOnlyBLightsADarkStar () {
		LightStar star = null;
		Build(fl => star = L.Star("Star", new Vector3(0f, 0f, 200f)));
		TitleScreenManager.twoPlayerMode = true;
		Host.Step();
		star.myState = LightStar.STATE.DARK;
		f.Hold(new Vector3(0f, 0f, 195f), new Vector3(40f, 0f, 195f), 1f);
		Assert.Equal(LightStar.STATE.DARK, star.myState);
		f.Hold(new Vector3(-40f, 0f, 195f), new Vector3(0f, 0f, 195f), 1f);
		Assert.Equal(LightStar.STATE.TO_FULL, star.myState);
		NoErrors();
	}
}
