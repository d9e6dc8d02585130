using UnityEngine;
using Xunit;

// J11 Fly together: close enough, A and B elevate and rise; each new elevation sends an energy flow from A to B;
// B's AI heads for an intended target (set by a script or drawn by an IntentionTarget) and then reacts again.
public class J11FlyTogetherTests : GameTest {
	static int FlowTo (Transform target) {
		int n = 0;
		foreach (EnergyParticle p in Object.FindObjectsOfType<EnergyParticle>()) if (p.targetTr == target) n++;
		return n;
	}

	[Fact]
	public void CloseTogetherBothRiseAnEnergyFlowGoesFromAToBAndBHeadsForAnIntendedTarget () {
		Flight f = Flight.Build(new Vector3(0f, 0f, 30f), new Vector3(25f, 0f, 0f));
		Host.Run(3f);
		Assert.Equal(0, FlowTo(f.b));
		Assert.True(f.Join(KeyCode.RightArrow));
		Assert.Equal(15, FlowTo(f.b));
		foreach (EnergyParticle p in Object.FindObjectsOfType<EnergyParticle>()) {
			if (p.targetTr == f.b) Assert.Equal(f.a.position.x, p.transform.position.x, 0.5f);
		}
		float nearest = float.MaxValue, aZ = f.a.position.z, bZ = f.b.position.z;
		for (int i = 0; i < 45; i++) {
			Host.Step();
			foreach (EnergyParticle p in Object.FindObjectsOfType<EnergyParticle>()) {
				if (p.targetTr == f.b) nearest = Mathf.Min(nearest, Vector3.Distance(p.transform.position, f.b.position));
			}
		}
		Assert.True(CharacterManager.upSpeed[0] > 5f && CharacterManager.upSpeed[1] > 5f);
		Assert.True(f.a.position.z > aZ + 10f && f.b.position.z > bZ + 10f);
		Assert.True(nearest < 3f);
		Assert.Equal(15, FlowTo(f.b));

		Vector3 target = f.b.position + new Vector3(-20f, 0f, 40f);
		CharacterManager.SetIntendedTarget(target, 5f);
		Host.Step();
		Assert.Equal(CharacterManager.AISTATE.INTENT, CharacterManager.AIState);
		float closest = float.MaxValue;
		for (int i = 0; i < 120 && CharacterManager.AIState != CharacterManager.AISTATE.REACT; i++) {
			Host.Step();
			closest = Mathf.Min(closest, Utility.Distance2D(f.b.position, target));
		}
		Assert.True(closest < 2f);
		Assert.Equal(CharacterManager.AISTATE.REACT, CharacterManager.AIState);
		NoErrors();
	}

	[Fact]
	public void InTwoPlayerModeBIsAPlayerAndNoScriptSetsItsTarget () {
		TitleScreenManager.twoPlayerMode = true;
		Flight f = Flight.Build(new Vector3(0f, 0f, 2f), new Vector3(25f, 0f, 0f));
		Host.Step();
		CharacterManager.SetIntendedTarget(new Vector3(60f, 0f, 60f), 5f);
		Host.Run(1f);
		Assert.Equal(CharacterManager.AISTATE.REACT, CharacterManager.AIState);
		Assert.Equal(25f, f.b.position.x, 1f);
	}

	[Fact]
	public void AnIntentionTargetDrawsBOnlyWhileEnabledAndWithinItsRange () {
		IntentionTarget near = null, far = null;
		Flight f = Flight.Build(new Vector3(-60f, 0f, 2f), new Vector3(20f, 0f, 0f), fl => {
			near = Obj("LightStar", new Vector3(40f, 0f, 30f)).AddComponent<IntentionTarget>();
			near.enabled = false;
			far = Obj("FarStar", new Vector3(20f, 0f, 200f)).AddComponent<IntentionTarget>();
		});
		Host.Run(1f);
		Assert.Equal(CharacterManager.AISTATE.REACT, CharacterManager.AIState);
		Assert.True(f.b.position.z < 2f);

		near.enabled = true;
		Host.Frames(2);
		Assert.Equal(CharacterManager.AISTATE.INTENT, CharacterManager.AIState);
		Host.Run(3f);
		Assert.True(Utility.Distance2D(f.b.position, near.transform.position) < 2f);
	}

	[Fact]
	public void IntentionWorldtoScreenKeepsItsPointerOnTheTargetWithinTheScreenEdgesAndHidesItWhenDisabled () {
		IntentionWorldtoScreen marker = null;
		Transform pointer = null;
		Flight f = Flight.Build(new Vector3(-20f, 0f, 2f), new Vector3(10f, 0f, 0f), fl => {
			pointer = Obj("Pointer").transform;
			pointer.gameObject.SetActive(false);
			marker = Obj("TreeActiveStar", new Vector3(0f, 0f, 20f)).AddComponent<IntentionWorldtoScreen>();
			marker.pointerTr = pointer;
		});
		Host.Run(0.5f);
		Assert.True(pointer.gameObject.activeSelf);
		Vector3 onScreen = f.cam.WorldToScreenPoint(marker.transform.position);
		Assert.InRange(onScreen.x, 41f, 983f);
		Assert.Equal(onScreen.x, pointer.position.x, 0.5f);
		Assert.Equal(onScreen.y, pointer.position.y, 0.5f);

		marker.transform.position = new Vector3(500f, 0f, 1000f);
		Host.Step();
		Assert.Equal(new Vector3(Screen.width - 40f, Screen.height - 40f, 0f), pointer.position);

		marker.enabled = false;
		Assert.False(pointer.gameObject.activeSelf);
	}
}
