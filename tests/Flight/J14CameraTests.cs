using UnityEngine;
using Xunit;

// J14 Camera: CameraManager keeps the main camera over the pair, higher as they spread, zooms, shakes and tilts
// for a time on request, is drawn by an active CameraAttractor; scenery scripts follow the camera or a star.
public class J14CameraTests : GameTest {
	static Vector3 Mid (Flight f) {
		return (f.a.position + f.b.position) / 2f;
	}

	static void Near (Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 0.1f, expected + " != " + actual);
	}

	// A lies on the lake 30 left of B, who waits at the tree: the camera settles 57.5 high
	static Flight Still (System.Action<Flight> extra = null) {
		Flight f = Flight.Build(new Vector3(-20f, 0f, 2f), new Vector3(10f, 0f, 0f), extra);
		Host.Run(5f);
		return f;
	}

	[Fact]
	public void TheCameraStaysOverThePairRisesAsTheySpreadAndSetUpPutsItThereAtOnce () {
		Flight f = Still();
		Vector3 cam = f.cam.transform.position;
		Assert.Equal(Mid(f).x, cam.x, 0.5f);
		Assert.Equal(Mid(f).z + 10f, cam.z, 1f);
		Assert.Equal(57.5f, cam.y, 0.5f);

		CharacterManager.SetIntendedTarget(new Vector3(60f, 0f, 60f), 5f);
		Host.Run(4f);
		cam = f.cam.transform.position;
		Assert.True(Utility.Distance2D(f.a.position, f.b.position) > 80f);
		Assert.True(cam.y > 70f);
		Assert.Equal(Mid(f).x, cam.x, 8f);

		CameraManager.instance.SetUpCamera();
		float spread = Utility.Distance2D(f.a.position, f.b.position);
		Assert.Equal(new Vector3(Mid(f).x, 50f + (spread - 15f) * 0.5f, Mid(f).z + 10f), f.cam.transform.position);
		NoErrors();
	}

	[Fact]
	public void ZoomZoomOutShakeAndTiltChangeTheViewForTheirTimeAndItReturns () {
		Flight f = Still();
		Transform cam = f.cam.transform;
		CameraManager.Zoom(10f, 2f);
		Host.Run(2f);
		Assert.True(cam.position.y < 52f);
		Host.Run(4f);
		Assert.True(cam.position.y > 56f);

		CameraManager.ZoomOut(2f);
		Host.Run(2f);
		Assert.True(cam.position.y > 75f);
		Host.Run(5f);
		Assert.True(cam.position.y < 60f);

		CameraManager.Shake(1f, 1f);
		float shaken = 0f, still = 0f, x = cam.position.x;
		for (int i = 0; i < 60; i++) {
			Host.Step();
			if (i < 28) shaken = Mathf.Max(shaken, Mathf.Abs(cam.position.x - x));
			if (i > 32) still = Mathf.Max(still, Mathf.Abs(cam.position.x - x));
			x = cam.position.x;
		}
		Assert.True(shaken > 0.3f);
		Assert.True(still < 0.05f);

		CameraManager.TiltX(10f, 2f);
		Host.Run(3f);
		Assert.Equal(10f, Quaternion.Angle(cam.rotation, Quaternion.Euler(90f, 0f, 0f)), 0.5f);
	}

	[Fact]
	public void AnActiveAttractorDrawsTheCameraHalfwayToItself () {
		CameraAttractor attractor = null;
		Flight f = Still(fl => {
			attractor = Obj("BuildingLight", new Vector3(60f, 0f, 40f)).AddComponent<CameraAttractor>();
		});
		Assert.Equal(Mid(f).x, f.cam.transform.position.x, 0.5f);
		attractor.active = true;
		Host.Run(4f);
		Assert.Equal((Mid(f).x + 60f) / 2f, f.cam.transform.position.x, 0.5f);
		Assert.Equal((Mid(f).z + 40f) / 2f + 10f, f.cam.transform.position.z, 1f);
		attractor.active = false;
		Host.Run(4f);
		Assert.Equal(Mid(f).x, f.cam.transform.position.x, 0.5f);
	}

	[Fact]
	public void SceneryFollowsTheCameraOnItsAxesAndTheFallingStarsHeight () {
		Transform follow = null, follow2 = null, locked = null, fall = null;
		Flight f = Still(fl => {
			Obj("BuildingLight", new Vector3(60f, 0f, 40f)).AddComponent<CameraAttractor>().active = true;
			follow = Obj("Sky", new Vector3(3f, -10f, 7f)).AddComponent<FollowCamera>().transform;
			follow2 = Obj("Stars", new Vector3(5f, -20f, 30f)).AddComponent<FollowCamera_2>().transform;
			LockRelativePos lockPos = Obj("Moon", new Vector3(1f, -30f, 2f)).AddComponent<LockRelativePos>();
			Set(lockPos, "targetTr", fl.cam.transform);
			Set(lockPos, "lockX", true);
			Set(lockPos, "lockZ", true);
			locked = lockPos.transform;
			fall = Obj("PrologueCamera", new Vector3(0f, 30f, 100f)).AddComponent<CamFollowStarFall>().transform;
		});
		Vector3 cam = f.cam.transform.position;
		Vector3 moved = cam - new Vector3(0f, 50f, 10f);
		Assert.True(moved.x > 20f && moved.z > 15f);
		Near(new Vector3(cam.x, -10f, 7f), follow.position);
		Near(new Vector3(cam.x + 5f, -20f, cam.z + 20f), follow2.position);
		Near(new Vector3(1f + moved.x, -30f, 2f + moved.z), locked.position);
		Assert.InRange(fall.position.z, f.a.position.z, 40f);
	}
}
