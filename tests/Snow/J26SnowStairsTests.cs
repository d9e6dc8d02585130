using System;
using UnityEngine;
using Xunit;

// J26 Snow stairs and circle unlock: NewSnowStair lights stair by stair, each after the one before is FULL, with
// its sound; the last activates SnowLevelActiveSymbol, which unlocks Circle3, stops time for 8 s and lets go of
// the camera; the background floors, the checkpoint and the slow zones follow the unlock.
public class J26SnowStairsTests : GameTest {
	NewSoundManager sound;
	NewSnowStair[] stairs;
	SnowLevelActiveSymbol symbol;

	Flight Stairs (float[] stairZ, Action<Flight> extra = null) {
		Flight f = Flight.Build(new Vector3(0f, 0f, 100f), new Vector3(5f, 0f, 100f), fl => {
			sound = Sounds.Build(9, 1e5f);
			SnowLayout.Blizzard(0f);
			foreach (string m in new[] { "Circle1Mark", "Circle2Mark", "Circle3Mark" }) Flight.Mark(m, 0f);
			GameObject circle = new GameObject("Circle3");
			Child(circle, "F_bbb", typeof(SpriteRenderer));
			GameObject sym = Child(circle, "ActiveSymbol", typeof(SpriteRenderer));
			Child(sym, "SnowSymbolLight", typeof(SpriteRenderer));
			Child(sym, "Attractor", typeof(CameraAttractor)).GetComponent<CameraAttractor>().active = true;
			symbol = sym.AddComponent<SnowLevelActiveSymbol>();
			symbol.LastStair = true;
			GameObject floors = new GameObject("SnowCircles");
			stairs = new NewSnowStair[stairZ.Length];
			for (int i = 0; i < stairZ.Length; i++) {
				GameObject st = Child(floors, "Stair" + (i + 1), typeof(SpriteRenderer), typeof(AudioSource));
				st.transform.position = new Vector3(0f, 0f, stairZ[i]);
				Child(st, "NewSnowFloorLightCover", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				stairs[i] = st.AddComponent<NewSnowStair>();
				stairs[i].myStairNumber = i + 1;
				stairs[i].myTowerSymbol = sym;
				if (i > 0) { stairs[i].prevStair = stairs[i - 1].gameObject; stairs[i - 1].nextStair = st; }
			}
			if (extra != null) extra(fl);
		});
		CharacterManager.gameStage = CharacterManager.STAGE.V;
		return f;
	}

	int Played (int stair) { return sound.SnowStairSounds[stair].oneShots.Count; }

	[Fact]
	public void StairsLightInOrderAndTheLastUnlocksCircle3 () {
		Stairs(new[] { 90f, 95f, 100f });
		Host.Step();
		Assert.Equal(NewSnowStair.STATE.TO_FULL, stairs[0].myState);
		Assert.Equal(NewSnowStair.STATE.DARK, stairs[1].myState);
		Host.Run(0.8f);
		Assert.Equal(NewSnowStair.STATE.FULL, stairs[0].myState);
		Assert.Equal(NewSnowStair.STATE.TO_FULL, stairs[1].myState);
		Assert.Equal(new[] { 1, 0, 0 }, new[] { Played(0), Played(1), Played(2) });
		Assert.False(SnowLevelCircleManager.Circle3Unlocked);
		Host.Run(1.5f);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Played(0), Played(1), Played(2) });
		Assert.Equal(SnowLevelActiveSymbol.STATE.LIGHTING, symbol.mystate);
		Assert.True(SnowLevelCircleManager.Circle3Unlocked);
		float stopped = 0f;
		for (int i = 0; i < 90 && !SnowLevelActiveSymbol.SnowLevelTimeStop; i++) Host.Step();
		Assert.InRange(GetStatic<float>(typeof(CameraManager), "zoomOutTimer"), 2.5f, 3.5f);
		while (SnowLevelActiveSymbol.SnowLevelTimeStop && stopped < 10f) { Host.Step(); stopped += Time.deltaTime; }
		Assert.InRange(stopped, 7.9f, 8.1f);
		Assert.Equal(SnowLevelActiveSymbol.STATE.LIGHTED, symbol.mystate);
		Assert.False(symbol.GetComponentInChildren<CameraAttractor>().active);
		Assert.True(SnowLevelManager.SnowBlizzardFinished);
		NoErrors();
	}

	// a stair waits for the one below to be FULL; one left before it is full fades back to DARK
	[Fact]
	public void StairWaitsForThePreviousAndFadesWhenLeft () {
		Flight f = Stairs(new[] { 90f, 95f });
		Host.Run(0.3f);
		Assert.Equal(NewSnowStair.STATE.TO_FULL, stairs[0].myState);
		Assert.Equal(NewSnowStair.STATE.DARK, stairs[1].myState);
		f.a.position += new Vector3(300f, 0f, 0f);
		f.b.position += new Vector3(300f, 0f, 0f);
		Host.Step();
		Assert.Equal(NewSnowStair.STATE.TO_DARK, stairs[0].myState);
		Host.Run(0.5f);
		Assert.Equal(NewSnowStair.STATE.DARK, stairs[0].myState);
		Assert.Equal(0, Played(0));
		Assert.False(SnowLevelCircleManager.Circle3Unlocked);
	}

	// by a dark stair the pair is near the floor; once Circle3 is unlocked the background floors light one after
	// the other, the quiet checkpoint activates and the snow slow zones go
	[Fact]
	public void FloorsCheckpointAndSlowZonesFollowTheUnlock () {
		BackgroundSnowFloor[] floors = new BackgroundSnowFloor[2];
		CheckPointNew checkpoint = null;
		SlowModTrigger slow = null;
		Flight f = Stairs(new[] { 200f }, fl => {
			Child(GameObject.Find("SnowCircles"), "FloorMark", typeof(SnowFloorMark));
			for (int i = 0; i < 2; i++) {
				GameObject fl2 = new GameObject("Floor" + i);
				fl2.transform.position = new Vector3(0f, 0f, 10f);
				GameObject lit = Child(Child(fl2, "Lighted"), "ActiveSymbol", typeof(SpriteRenderer));
				Child(lit, "SnowSymbolLight", typeof(SpriteRenderer));
				Child(Child(fl2, "Normal"), "Floor", typeof(SpriteRenderer));
				floors[i] = fl2.AddComponent<BackgroundSnowFloor>();
				if (i > 0) floors[i].prevSnowFloor = floors[0].gameObject;
			}
			checkpoint = Flight.Mark("QuietCheckpoint", 300f).gameObject.AddComponent<CheckPointNew>();
			Set(checkpoint.gameObject.AddComponent<QuietSnowCheckpointUnlock>(), "myCheckpointScript", checkpoint);
			GameObject zones = new GameObject("SnowSlowZones");
			slow = Child(zones, "Slow").AddComponent<SlowModTrigger>();
			slow.transform.position = new Vector3(0f, 0f, 50f);
			slow.transform.localScale = new Vector3(100f, 1f, 20f);
			slow.upSpMod = 0.5f;
			zones.AddComponent<SnowSlowModTriggerManager>();
		});
		Host.Frames(2);
		Assert.True(SnowLevelManager.NearFloor());
		Assert.Equal(1f, slow.upSpMod);
		Assert.False(checkpoint.isActivated);
		SnowLevelCircleManager.Circle3Unlocked = true;
		Host.Run(0.7f);
		Assert.False(floors[0].activated);
		Host.Run(0.2f);
		Assert.True(floors[0].activated);
		Assert.False(floors[1].activated);
		Host.Run(0.5f);
		Assert.True(floors[1].activated);
		Assert.True(floors[0].transform.Find("Normal/Floor").GetComponent<SpriteRenderer>().color.a < 0.5f);
		Assert.True(checkpoint.isActivated);
		Assert.Equal(300f, CharacterManager.checkPointZPos);
		Assert.True(GameObject.Find("SnowSlowZones") == null);
		f.a.position += new Vector3(300f, 0f, 0f);
		Assert.False(SnowLevelManager.NearFloor());
		NoErrors();
	}
}
