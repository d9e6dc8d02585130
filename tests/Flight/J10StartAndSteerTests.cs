using UnityEngine;
using Xunit;

// J10 Start a run and steer: A falls onto the lake, lands with a splash from WaveOnLake's pool, and the player
// steers it with the arrows, a touch half, or the Xbox triggers; its brightness answers the controls.
public class J10StartAndSteerTests : GameTest {
	static bool SplashUnderA (Flight f) {
		foreach (PoolObject p in Object.FindObjectsOfType<PoolObject>()) {
			Vector3 at = p.transform.position;
			if (p.name == "WaveTriple(Clone)" && at.x == f.a.position.x && at.z == -2.3f) return true;
		}
		return false;
	}

	[Fact]
	public void AFallsLandsWithASplashThenKeysAndTouchesSteerIt () {
		SpriteRenderer left = null, right = null;
		Flight f = Flight.Build(new Vector3(-60f, 0f, 20f), Vector3.zero, fl => {
			GameObject core = fl.a.Find("StarCoreWhite").gameObject;
			left = Obj("Left", core.transform).AddComponent<SpriteRenderer>();
			right = Obj("Right", core.transform).AddComponent<SpriteRenderer>();
			CoreTilting tilt = core.AddComponent<CoreTilting>();
			Set(tilt, "leftRdr", left);
			Set(tilt, "rightRdr", right);
		});
		Host.Step();
		Assert.False(CharacterManager.reachGround);
		float lowest = f.a.position.z, risen = 0f;
		bool splash = false;
		for (int i = 0; i < 75; i++) {
			Host.Step();
			lowest = Mathf.Min(lowest, f.a.position.z);
			if (lowest < 0.5f) risen = Mathf.Max(risen, f.a.position.z - lowest);
			splash |= SplashUnderA(f);
		}
		Assert.True(CharacterManager.reachGround);
		Assert.InRange(lowest, -0.4f, 0.4f);
		Assert.True(risen > 0.5f);
		Assert.True(splash);
		Assert.Equal(0f, CharacterManager.xSpeed[0]);
		Assert.True(CharacterManager.controlBrightnessMod < 0.25f);

		Host.PressKey(KeyCode.LeftArrow);
		Host.Run(1f);
		Assert.True(CharacterManager.xSpeed[0] < -9f);
		Assert.True(f.a.position.x < -64f);
		Assert.True(CharacterManager.controlBrightnessMod > 0.95f);
		Assert.True(left.color.a > 0f);
		Assert.Equal(0f, right.color.a);

		Host.ReleaseKey(KeyCode.LeftArrow);
		Host.Run(0.5f);
		Assert.True(CharacterManager.controlBrightnessMod < 0.3f);

		Host.SetTouches(new Touch { position = new Vector2(900f, 300f) });
		Host.Run(1.5f);
		Assert.True(CharacterManager.xSpeed[0] > 3f);
		Assert.True(CharacterManager.controlBrightnessMod > 0.95f);
		NoErrors();
	}

	[Fact]
	public void NothingSteersBeforeTheLandingWhichAFingerOnTheScreenHoldsOff () {
		Flight f = Flight.Build(new Vector3(-60f, 0f, 6f), Vector3.zero);
		Host.PressKey(KeyCode.LeftArrow);
		Host.SetTouches(new Touch { position = new Vector2(100f, 300f) });
		Host.Run(1.5f);
		Assert.False(CharacterManager.reachGround);
		Assert.Equal(0f, CharacterManager.xSpeed[0]);
		Assert.Equal(-60f, f.a.position.x);

		Host.SetTouches();
		Host.Run(0.5f);
		Assert.True(CharacterManager.reachGround);
		Assert.True(CharacterManager.xSpeed[0] < 0f);
	}

	[Fact]
	public void BeforeTheAttemptAGlidesOnButStopsPastTheLakesLeftEdge () {
		Flight f = Flight.Build(new Vector3(-300f, 0f, 2f), Vector3.zero);
		Host.PressKey(KeyCode.LeftArrow);
		Host.Run(1.5f);
		Assert.Equal(-12f, CharacterManager.xSpeed[0]);
		Host.ReleaseKey(KeyCode.LeftArrow);
		Host.Run(1f);
		Assert.Equal(-12f, CharacterManager.xSpeed[0]);
		Host.Run(6f);
		Assert.InRange(f.a.position.x, -349f, -341f);
		Assert.InRange(CharacterManager.xSpeed[0], -1f, 0f);
	}

	[Fact]
	public void TheLeftTriggerOverTheRightSteersLeftAndTheRightOverTheLeftSteersRight () {
		Flight.Build(new Vector3(-60f, 0f, 2f), Vector3.zero);
		Host.Run(0.2f);
		Host.SetAxis("XboxLT", 0.8f);
		Host.Run(0.5f);
		Assert.True(CharacterManager.xSpeed[0] < -4f);
		Host.SetAxis("XboxRT", 1f);
		Host.Run(1f);
		Assert.True(CharacterManager.xSpeed[0] > 4f);
	}
}
