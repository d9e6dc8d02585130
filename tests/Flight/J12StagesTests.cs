using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J12 Stages and scene streaming: CharacterManager.StageManager moves the run PRE→ATTEMPT→I→II→III by the pair's
// elevation and B's height past the stage marks, III→IV a while after level III is finished; GameController streams
// the later levels in additively.
public class J12StagesTests : GameTest {
	static readonly Color LEVEL_III = new Color(1f, .8f, .5f);

	[Fact]
	public void TheFirstLiftOffAndBPassingTheMarksMoveTheStageWithItsColoursAndLevelIIIsEndLeadsToIV () {
		Flight f = Flight.Build(new Vector3(0f, 0f, 30f), new Vector3(25f, 0f, 0f), fl => {
			fl.stageMark[0].position = new Vector3(0f, 0f, 15f);
			fl.stageMark[1].position = new Vector3(0f, 0f, 30f);
			GameObject speeding = Obj("SpeedingLights", new Vector3(0f, 0f, 3000f));
			speeding.transform.localScale = new Vector3(40f, 1f, 200f);
			SpeedingLightGenerator lights = speeding.AddComponent<SpeedingLightGenerator>();
			lights.prefabTr = Host.Prefab(new GameObject("SpeedingLight", typeof(PoolObject))).transform;
			lights.T = 100f;
			lights.zDelta = 20f;
		});
		Host.Run(3f);
		Assert.Equal(CharacterManager.STAGE.PRE, CharacterManager.gameStage);
		Assert.True(f.Join(KeyCode.RightArrow));
		Assert.Equal(CharacterManager.STAGE.ATTEMPT, CharacterManager.gameStage);

		List<CharacterManager.STAGE> seen = new List<CharacterManager.STAGE>();
		Dictionary<CharacterManager.STAGE, Color> colour = new Dictionary<CharacterManager.STAGE, Color>();
		float liftOff = 0f;
		for (int i = 0; i < 240 && CharacterManager.gameStage != CharacterManager.STAGE.III; i++) {
			Host.Step();
			CharacterManager.STAGE stage = CharacterManager.gameStage;
			if (seen.Count == 0 || seen[seen.Count - 1] != stage) {
				seen.Add(stage);
				if (stage == CharacterManager.STAGE.I) liftOff = f.a.position.z - f.b.position.z;
			}
			colour[stage] = CharacterManager.colorSetDefault[0];
		}
		Assert.Equal(new[] { CharacterManager.STAGE.ATTEMPT, CharacterManager.STAGE.I, CharacterManager.STAGE.II, CharacterManager.STAGE.III }, seen);
		Assert.True(liftOff > 10f);
		Assert.Equal(Color.cyan, colour[CharacterManager.STAGE.II]);
		Assert.Equal(LEVEL_III, CharacterManager.colorSetDefault[0]);

		Host.Run(5f, 0.1f);
		Assert.Equal(CharacterManager.STAGE.III, CharacterManager.gameStage);
		Level3Finished.isFinished = true;
		Host.Run(30.5f, 0.1f);
		Assert.Equal(CharacterManager.STAGE.III, CharacterManager.gameStage);
		Host.Run(1f, 0.1f);
		Assert.Equal(CharacterManager.STAGE.IV, CharacterManager.gameStage);
		Assert.Equal(Color.cyan, CharacterManager.colorSetDefault[0]);
		NoErrors();
	}

	[Fact]
	public void GameControllerLoadsSpeedingAtOnceAndTheLaterLevelsInLevelsIVAndVPastTheirMark () {
		Transform whites = null;
		Flight f = Flight.Build(new Vector3(-20f, 0f, 2f), new Vector3(10f, 0f, 0f), fl => {
			fl.gc.dynamicLoadingOn = true;
			Set(fl.gc, "Lv5LoadingMark", Flight.Mark("Lv5LoadingMark", -50f));
			whites = Obj("Lv5LoadingWhite").transform;
			Obj("WhiteMask", whites).AddComponent<SpriteRenderer>();
			Set(fl.gc, "lv5LoadingParentTr", whites);
		});
		Host.Frames(3);
		Assert.Equal(new[] { LevelIndex.SPEEDING }, Host.SceneLoads);
		Host.Run(1f);
		Assert.Equal(1, Host.SceneLoads.Count);

		CharacterManager.gameStage = CharacterManager.STAGE.V;
		float slowest = 1f;
		for (int i = 0; i < 6; i++) {
			Host.Step();
			slowest = Mathf.Min(slowest, Time.timeScale);
		}
		Assert.Equal(new[] { LevelIndex.SPEEDING, LevelIndex.SNOW, LevelIndex.METEOR, LevelIndex.ENDING }, Host.SceneLoads);
		Assert.True(slowest < 0.01f);
		Assert.True(whites != null);
		Host.Run(4f);
		Assert.True(whites == null);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(4, Host.SceneLoads.Count);
	}
}
