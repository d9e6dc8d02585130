/*
 * Stores a GameData record as a fixed-order binary file under persistentDataPath and keeps a
 * single instance alive across scene loads. Load runs in Awake: it checks a leading marker and
 * falls back to ResetData when the file is missing, unreadable or unmarked. While in game, Update
 * copies progress, mode, control scheme and checkpoint into gameData and saves the file. Debug
 * keys and the unlock methods change gameData directly.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Fields are written by Save and read by Load in declaration order, so any field added must be
/// handled in both methods.
/// </summary>
[System.Serializable]
public class GameData
{
	public bool beginningSceneSkippable = false;
	
	public bool twoplayersUnlockHintShownDone = false;
	public bool twoPlayersUnlocked = false;
	public bool wasPlayingTwoPlayers = false;
	
	public TestManager.TESTINGLEVEL levelToContinue;
	public TestManager.TESTINGLEVEL singlePlayerLevelUnlocked;
	public TestManager.TESTINGLEVEL twoPlayersLevelUnlocked;
	public LANGUAGE language;
	/// <summary>
	/// ResetData builds a fresh GameData, so this default becomes the control scheme after a reset.
	/// </summary>
	public CharacterManager.iOS_CONTROL_SCHEME controlScheme = CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT;
}

//this creates and manages save files.
public class SaveAndLoad : MonoBehaviour {
	
	static SaveAndLoad _instance;
	public static SaveAndLoad instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SaveAndLoad>();
			}
			return _instance;
		}		
	}	
	
	public GameData gameData;

	/// <summary>
	/// Written first by Save and checked first by Load; a file that starts with any other value is
	/// treated as unreadable and is reset.
	/// </summary>
	const int SAVE_FILE_MARKER = 0x47444154;

	/// <summary>
	/// Recomputed on each in-game frame from the current stage.
	/// </summary>
	TestManager.TESTINGLEVEL currentCheckPointLevel;
	
	/// <summary>
	/// Flips on each TestingUnlockHalf call, so every second call resets the data instead.
	/// </summary>
	bool testingUnlocked;

	/// <summary>
	/// The first instance keeps itself; a later duplicate destroys its own GameObject and returns
	/// before loading, so only one loaded instance survives scene changes.
	/// </summary>
	void Awake () {
		if (_instance == null) {
			_instance = FindObjectOfType<SaveAndLoad>();
		} else {
			Destroy(gameObject);
			return;
		}		
		
		Load();
		DontDestroyOnLoad(gameObject);
	}
		
	/// <summary>
	/// The first call unlocks up to level VI for both modes and sets the continue point to III
	/// without saving here; the next call resets and saves defaults.
	/// </summary>
	public void TestingUnlockHalf () {
		if (!testingUnlocked) {
			gameData.beginningSceneSkippable = true;
			gameData.levelToContinue = TestManager.TESTINGLEVEL.III;
			gameData.twoPlayersUnlocked = true;
			gameData.singlePlayerLevelUnlocked = TestManager.TESTINGLEVEL.VI;
			gameData.twoPlayersLevelUnlocked = TestManager.TESTINGLEVEL.VI;
			testingUnlocked = true;
		} else {
			testingUnlocked = false;
			ResetData();
		}
	}
	
	/// <summary>
	/// Sets the same unlocks as TestingUnlockHalf but keeps levelToContinue and does not save; it
	/// also marks testingUnlocked, so a later TestingUnlockHalf resets.
	/// </summary>
	public void CheatCodeUnlock () {
		gameData.beginningSceneSkippable = true;
		gameData.twoPlayersUnlocked = true;
		gameData.singlePlayerLevelUnlocked = TestManager.TESTINGLEVEL.VI;
		gameData.twoPlayersLevelUnlocked = TestManager.TESTINGLEVEL.VI;
		testingUnlocked = true;
	}
	
	public void SetLanguage (LANGUAGE _language) {

		gameData.language = _language;
		
		Save();
	}	
	
	/// <summary>
	/// Space toggles the test unlock and L cycles the language; the in-game block only saves when a
	/// stored value differs, except for the end-state branch below.
	/// </summary>
	void Update () {
		
		//key_test
		if (Input.GetKeyUp(KeyCode.Space)) {
			TestingUnlockHalf();
		}

		if (Input.GetKeyUp(KeyCode.L)) {
			// CNT wraps back to CN; any other value moves to the next LANGUAGE value in
			// declaration order.
			if (gameData.language == LANGUAGE.CNT) {
				gameData.language = LANGUAGE.CN;
			} else {
				gameData.language ++;
			}
			Save();
		}
		
		if (GameController.isInGame) {
			if (gameData.beginningSceneSkippable == false) {
				gameData.beginningSceneSkippable = true;
				Save();
			}
						
			// Two-player mode unlocks once the end state reaches LIGHTENED or a later value in the
			// enum order.
			if (gameData.twoPlayersUnlocked == false && CharacterManager.endState >= CharacterManager.EndState.LIGHTENED) {
				gameData.twoPlayersUnlocked = true;
				Save();
			}
			
			
			if (gameData.wasPlayingTwoPlayers != TitleScreenManager.twoPlayerMode) {
				gameData.wasPlayingTwoPlayers = TitleScreenManager.twoPlayerMode;
				Save();
				
			}
			
			if (gameData.controlScheme != CharacterManager.iOSControlScheme) {
				gameData.controlScheme = CharacterManager.iOSControlScheme;
				Save();
			}
			
			
			
			// Maps the game stage to a checkpoint: stages before III give NONE, and stage V splits
			// on whether the blizzard has finished. A stage past VI keeps the previous value.
			if (CharacterManager.gameStage < CharacterManager.STAGE.III) {
				currentCheckPointLevel = TestManager.TESTINGLEVEL.NONE;
			} else if (CharacterManager.gameStage == CharacterManager.STAGE.III) {
				currentCheckPointLevel = TestManager.TESTINGLEVEL.III;
			} else if (CharacterManager.gameStage == CharacterManager.STAGE.IV) {
				currentCheckPointLevel = TestManager.TESTINGLEVEL.IV;
			} else if (CharacterManager.gameStage == CharacterManager.STAGE.V) {
				if (SnowLevelManager.SnowBlizzardFinished == false) {
					currentCheckPointLevel = TestManager.TESTINGLEVEL.SNOW_NORESCUE;
				} else {
					currentCheckPointLevel = TestManager.TESTINGLEVEL.QUIET_SNOW;
				}
			} else if (CharacterManager.gameStage == CharacterManager.STAGE.VI) {
				currentCheckPointLevel = TestManager.TESTINGLEVEL.VI;
			}	
			
			// A test level above the computed checkpoint raises it, so the larger of the two is
			// used.
			if (currentCheckPointLevel < TestManager._TestLevel) {
				currentCheckPointLevel = TestManager._TestLevel;
			}	
			
			// Once the end is reached, the continue point is cleared to NONE; this branch calls
			// Save on every in-game frame while that holds.
			if (CharacterManager.endState >= CharacterManager.EndState.LIGHTENED) {
				gameData.levelToContinue = TestManager.TESTINGLEVEL.NONE;
				Save ();
			} else {
				if (gameData.levelToContinue != currentCheckPointLevel) {
					gameData.levelToContinue = currentCheckPointLevel;		
					Save();
				}				
			}
			
			
			
			// Unlock progress only ever increases and is kept separately for single-player and
			// two-player modes.
			if (TitleScreenManager.twoPlayerMode == false) {
				
				if (gameData.singlePlayerLevelUnlocked < currentCheckPointLevel) {
					gameData.singlePlayerLevelUnlocked = currentCheckPointLevel;
					Save();
				}				
				
			} else {
				if (gameData.twoPlayersLevelUnlocked < currentCheckPointLevel) {
					gameData.twoPlayersLevelUnlocked = currentCheckPointLevel;
					Save();
				}					
			}
		} //endif isInGame
	}
		
	/// <summary>
	/// Replaces all data with defaults, picks the language from the system language (traditional
	/// Chinese gives CNT, Chinese or simplified Chinese gives CN, anything else EN), and overwrites
	/// the file.
	/// </summary>
	public void ResetData () {
		gameData = new GameData();
		
		
		
		if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
			gameData.language = LANGUAGE.CNT;
		} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			gameData.language = LANGUAGE.CN;
		} else {
			gameData.language = LANGUAGE.EN;
		}
		
		
		Save();
	}
	
	/// <summary>
	/// Changes memory only; the values reach the file on the next Save call.
	/// </summary>
	public void UnlockAll () {
		
		gameData.twoPlayersUnlocked = true;
		gameData.singlePlayerLevelUnlocked = TestManager.TESTINGLEVEL.VI;
		gameData.twoPlayersLevelUnlocked = TestManager.TESTINGLEVEL.VI;
	}
	


	
	/// <summary>
	/// File.Create replaces any old file. The layout is a 4-byte marker, four 1-byte booleans and
	/// five 4-byte enum values, which is 28 bytes in all.
	/// </summary>
	public void Save () {
		using (BinaryWriter writer = new BinaryWriter(File.Create(Application.persistentDataPath + "/gameData.dat"))) {
			writer.Write(SAVE_FILE_MARKER);
			writer.Write(gameData.beginningSceneSkippable);
			writer.Write(gameData.twoplayersUnlockHintShownDone);
			writer.Write(gameData.twoPlayersUnlocked);
			writer.Write(gameData.wasPlayingTwoPlayers);
			writer.Write((int)gameData.levelToContinue);
			writer.Write((int)gameData.singlePlayerLevelUnlocked);
			writer.Write((int)gameData.twoPlayersLevelUnlocked);
			writer.Write((int)gameData.language);
			writer.Write((int)gameData.controlScheme);
		}
	}
	
	/// <summary>
	/// A truncated file throws EndOfStreamException, which is an IOException, so it falls to
	/// ResetData along with a missing or unmarked file.
	/// </summary>
	public void Load () {
		if (File.Exists(Application.persistentDataPath + "/gameData.dat")) {
			GameData loadedData = null;
			try {
				using (BinaryReader reader = new BinaryReader(File.Open(Application.persistentDataPath + "/gameData.dat", FileMode.Open))) {
					if (reader.ReadInt32() == SAVE_FILE_MARKER) {
						loadedData = new GameData();
						loadedData.beginningSceneSkippable = reader.ReadBoolean();
						loadedData.twoplayersUnlockHintShownDone = reader.ReadBoolean();
						loadedData.twoPlayersUnlocked = reader.ReadBoolean();
						loadedData.wasPlayingTwoPlayers = reader.ReadBoolean();
						loadedData.levelToContinue = (TestManager.TESTINGLEVEL)reader.ReadInt32();
						loadedData.singlePlayerLevelUnlocked = (TestManager.TESTINGLEVEL)reader.ReadInt32();
						loadedData.twoPlayersLevelUnlocked = (TestManager.TESTINGLEVEL)reader.ReadInt32();
						loadedData.language = (LANGUAGE)reader.ReadInt32();
						loadedData.controlScheme = (CharacterManager.iOS_CONTROL_SCHEME)reader.ReadInt32();
					}
				}
			} catch (IOException) {
				loadedData = null;
			}
			if (loadedData != null) {
				gameData = loadedData;
			} else {
				ResetData();
			}
		} else {
			ResetData();
		}
	}



}
