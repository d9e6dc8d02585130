using UnityEngine;
using Xunit;

// J13 Two players: the second player steers B with A/D (or the left half's touch controls), the virtual joystick
// reads a drag from where a thumb came down, and only the control set of the mode and scheme is shown.
public class J13TwoPlayersTests : GameTest {
	static Touch At (float x, float y) {
		return new Touch { position = new Vector2(x, y) };
	}

	static Flight TwoPlayers (System.Action<Flight> extra = null) {
		TitleScreenManager.twoPlayerMode = true;
		Flight f = Flight.Build(new Vector3(-10f, 0f, 1f), new Vector3(20f, 0f, 0f), extra);
		Host.Run(0.5f);
		return f;
	}

	[Fact]
	public void WithTwoPlayersDAndASteerB () {
		Flight f = TwoPlayers();
		Assert.True(CharacterManager.twoPlayerMod);
		Assert.Equal(0f, CharacterManager.xSpeed[1]);
		float bx = f.b.position.x;
		Host.PressKey(KeyCode.D);
		Host.Run(1f);
		Assert.Equal(CharacterManager.STAGE.ATTEMPT, CharacterManager.gameStage);
		Assert.True(CharacterManager.xSpeed[1] > 15f);
		Assert.True(f.b.position.x > bx + 5f);
		Host.ReleaseKey(KeyCode.D);
		Host.PressKey(KeyCode.A);
		Host.Run(1.5f);
		Assert.True(CharacterManager.xSpeed[1] < -10f);
		NoErrors();
	}

	[Fact]
	public void InASlowZoneDSpeedsBAsGentlyAsASlowsIt () {
		Flight f = TwoPlayers(fl => {
			GameObject zone = Obj("SlowZone");
			zone.transform.localScale = new Vector3(1000f, 1f, 1000f);
			zone.AddComponent<SlowModTrigger>().acMod = 0.3f;
		});
		Tap(KeyCode.D);
		Host.Run(0.5f);
		Assert.Equal(0.3f, SlowModManager.acMod, 3);
		Assert.Equal(0f, CharacterManager.xSpeed[1]);
		Host.PressKey(KeyCode.A);
		Host.Run(0.5f);
		Host.ReleaseKey(KeyCode.A);
		Assert.Equal(-3f, CharacterManager.xSpeed[1], 2);
		Host.PressKey(KeyCode.D);
		Host.Run(0.5f);
		Assert.InRange(CharacterManager.xSpeed[1], 1.2f, 1.8f);
	}

	[Fact]
	public void TheJoystickReadsADragFromWhereEachThumbCameDownAndItsPivotFollowsTheThumb () {
		Flight f = TwoPlayers(fl => Obj("VirtualJoystick").AddComponent<VirtualJoystickInput>());
		CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK;
		Host.SetTouches(At(800f, 300f), At(200f, 300f));
		Host.Frames(2);
		Assert.False(VirtualJoystickInput.SwipeLeft() || VirtualJoystickInput.SwipeRight());
		Host.SetTouches(At(790f, 300f), At(212f, 300f));
		Host.Run(0.5f);
		Assert.True(VirtualJoystickInput.SwipeLeft());
		Assert.True(VirtualJoystickInput.SwipeRight2P());
		Assert.True(CharacterManager.xSpeed[0] < 0f);
		Assert.True(CharacterManager.xSpeed[1] > 0f);

		Host.SetTouches(At(700f, 300f), At(212f, 300f));
		Host.Step();
		Host.SetTouches(At(722f, 300f), At(212f, 300f));
		Host.Step();
		Assert.True(VirtualJoystickInput.SwipeRight());
		Assert.False(VirtualJoystickInput.SwipeLeft());
	}

	[Fact]
	public void OnlyTheControlSetOfTheModeAndSchemeShowsAndNoneWhilePaused () {
		GameObject[] pads = new GameObject[3];
		Host.Build(() => {
			object[][] sets = {
				new object[] { false, CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT },
				new object[] { true, CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT },
				new object[] { true, CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK } };
			for (int i = 0; i < 3; i++) {
				iOS_ControlAutoDisable set = Obj("Controls" + i).AddComponent<iOS_ControlAutoDisable>();
				pads[i] = Obj("Pad", set.transform);
				Set(set, "twoplayerMode", sets[i][0]);
				Set(set, "iOScontrolScheme", sets[i][1]);
				Set(set, "myChildren", new[] { pads[i] });
			}
		});
		CharacterManager.twoPlayerMod = true;
		CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK;
		Host.Step();
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(pads, p => p.activeSelf));
		CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT;
		Host.Step();
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(pads, p => p.activeSelf));
		GameController.isPause = true;
		Host.Step();
		Assert.Equal(new[] { false, false, false }, System.Array.ConvertAll(pads, p => p.activeSelf));
	}
}
