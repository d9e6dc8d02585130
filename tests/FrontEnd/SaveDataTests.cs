using System.IO;
using UnityEngine;
using Xunit;

// J03 Save data and unlocks: SaveAndLoad keeps GameData in gameData.dat under persistentDataPath.
public class SaveDataTests : GameTest {
	static string SavePath { get { return Application.persistentDataPath + "/gameData.dat"; } }

	SaveAndLoad Boot () {
		SaveAndLoad save = null;
		Host.Build(() => save = Obj("SaveAndLoad").AddComponent<SaveAndLoad>());
		Host.Step();
		return save;
	}

	static GameData Reload () {
		GameObject go = new GameObject("Reader");
		SaveAndLoad reader = go.AddComponent<SaveAndLoad>();
		reader.Load();
		return reader.gameData;
	}

	[Fact]
	public void MissingFileIsCreatedWithSystemLanguageAndLanguageKeyCyclesAndSaves () {
		Host.Language = SystemLanguage.ChineseTraditional;
		Assert.False(File.Exists(SavePath));
		SaveAndLoad save = Boot();
		Assert.True(File.Exists(SavePath));
		Assert.Equal(LANGUAGE.CNT, save.gameData.language);
		Assert.Equal(LANGUAGE.CNT, Reload().language);

		LANGUAGE[] cycle = { LANGUAGE.CN, LANGUAGE.EN, LANGUAGE.CNT, LANGUAGE.CN };
		foreach (LANGUAGE expected in cycle) {
			Tap(KeyCode.L);
			Assert.Equal(expected, save.gameData.language);
			Assert.Equal(expected, Reload().language);
		}
		NoErrors();
	}

	[Fact]
	public void SavedBytesReloadIntoTheSameData () {
		SaveAndLoad save = Boot();
		save.gameData.twoPlayersUnlocked = true;
		save.gameData.levelToContinue = TestManager.TESTINGLEVEL.IV;
		save.gameData.singlePlayerLevelUnlocked = TestManager.TESTINGLEVEL.V;
		save.gameData.controlScheme = CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK;
		save.Save();
		byte[] bytes = File.ReadAllBytes(SavePath);
		Assert.Equal(4 + 4 + 5 * 4, bytes.Length);
		Assert.Equal(0x47444154, System.BitConverter.ToInt32(bytes, 0));
		GameData loaded = Reload();
		Assert.True(loaded.twoPlayersUnlocked);
		Assert.Equal(TestManager.TESTINGLEVEL.IV, loaded.levelToContinue);
		Assert.Equal(TestManager.TESTINGLEVEL.V, loaded.singlePlayerLevelUnlocked);
		Assert.Equal(CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK, loaded.controlScheme);
	}

	[Fact]
	public void WrongMarkerOrShortFileResets () {
		Host.Language = SystemLanguage.English;
		File.WriteAllBytes(SavePath, new byte[] { 1, 2, 3, 4, 1, 1, 1, 1, 0, 0, 0, 0 });
		GameObject go = new GameObject("S");
		SaveAndLoad save = go.AddComponent<SaveAndLoad>();
		Assert.Equal(LANGUAGE.EN, save.gameData.language);
		Assert.False(save.gameData.twoPlayersUnlocked);
		Assert.Equal(0x47444154, System.BitConverter.ToInt32(File.ReadAllBytes(SavePath), 0));

		File.WriteAllBytes(SavePath, new byte[] { 0x54, 0x41, 0x44, 0x47, 1 });
		save.Load();
		Assert.False(save.gameData.beginningSceneSkippable);
	}

	[Fact]
	public void InGameTheContinueLevelFollowsTheStageAndUnlocksNeverGoDown () {
		SaveAndLoad save = Boot();
		GameController.isInGame = true;
		CharacterManager.gameStage = CharacterManager.STAGE.IV;
		Host.Step();
		Assert.True(save.gameData.beginningSceneSkippable);
		Assert.Equal(TestManager.TESTINGLEVEL.IV, save.gameData.levelToContinue);
		Assert.Equal(TestManager.TESTINGLEVEL.IV, save.gameData.singlePlayerLevelUnlocked);

		CharacterManager.gameStage = CharacterManager.STAGE.V;
		SnowLevelManager.SnowBlizzardFinished = true;
		Host.Step();
		Assert.Equal(TestManager.TESTINGLEVEL.QUIET_SNOW, Reload().levelToContinue);

		CharacterManager.gameStage = CharacterManager.STAGE.I;
		Host.Step();
		Assert.Equal(TestManager.TESTINGLEVEL.NONE, save.gameData.levelToContinue);
		Assert.Equal(TestManager.TESTINGLEVEL.QUIET_SNOW, save.gameData.singlePlayerLevelUnlocked);

		CharacterManager.endState = CharacterManager.EndState.LIGHTENED;
		Host.Step();
		Assert.True(save.gameData.twoPlayersUnlocked);
		Assert.Equal(TestManager.TESTINGLEVEL.NONE, Reload().levelToContinue);
	}

	[Fact]
	public void SpaceTogglesTheTestingUnlock () {
		SaveAndLoad save = Boot();
		Tap(KeyCode.Space);
		Assert.True(save.gameData.twoPlayersUnlocked);
		Assert.Equal(TestManager.TESTINGLEVEL.VI, save.gameData.singlePlayerLevelUnlocked);
		Tap(KeyCode.Space);
		Assert.False(save.gameData.twoPlayersUnlocked);
		Assert.Equal(TestManager.TESTINGLEVEL.NONE, Reload().singlePlayerLevelUnlocked);
	}
}
