using System.IO;
using UnityEngine;
using Xunit;

// J35 Playtime recorder: dataAnalyticRecorder sums the time of each stage and writes it under dataPath/TimeData on a
// desktop platform; dataAnalyticDisplay shows it.
public class J35PlaytimeTests : GameTest {
	static string TimeData { get { return Path.Combine(Application.dataPath, "TimeData"); } }

	// the stage is CharacterManager's (J12): each is held for its seconds
	static void Play (params (CharacterManager.STAGE stage, float seconds)[] stages) {
		foreach (var s in stages) {
			CharacterManager.gameStage = s.stage;
			Host.Run(s.seconds);
		}
	}

	[Fact]
	public void OnADesktopTheTimeOfEachStageIsShownAndWrittenWhenTheRecorderStops () {
		GameObject recorder = null;
		Host.Build(() => {
			recorder = Obj("DataAnalytic");
			recorder.AddComponent<dataAnalyticRecorder>();
			Obj("DataAnalyticDisplay").AddComponent<dataAnalyticDisplay>();
		});
		Play((CharacterManager.STAGE.PRE, 2f), (CharacterManager.STAGE.ATTEMPT, 1f), (CharacterManager.STAGE.III, 63f), (CharacterManager.STAGE.END, 1f));
		Assert.Equal(67f, dataAnalyticRecorder.gameplayTime, 1);
		Assert.Contains("Overall Gameplay Time = 1:7 ", GUI.labels);
		Assert.Contains("pre = 0:2  atmp = 0:1  i = 0:0  ii = 0:0  iii = 1:3  iv = 0:0  v = 0:0  vi = 0:0  end = 0:1 ", GUI.labels);
		Assert.False(File.Exists(Path.Combine(TimeData, "timeData.txt")));

		recorder.SetActive(false);
		string text = File.ReadAllText(Path.Combine(TimeData, "timeData.txt"));
		Assert.Contains("OVERALL TIME = 1:7 ", text);
		Assert.Contains("pre = 0:2 " + System.Environment.NewLine + " atmp = 0:1 ", text);
		Assert.Contains(" iii = 1:3 " + System.Environment.NewLine, text);
		Assert.Contains(" vi = 0:0 " + System.Environment.NewLine + " end = 0:1 ", text);
		Assert.EndsWith(" 67 2 1 0 0 63 0 0 0 1", File.ReadAllText(Path.Combine(TimeData, "timeDataForExecel.txt")));
		NoErrors();
	}

	[Fact]
	public void ElsewhereTheRecorderCountsAndWritesNothing () {
		Host.Platform = RuntimePlatform.IPhonePlayer;
		GameObject recorder = null;
		Host.Build(() => {
			recorder = Obj("DataAnalytic");
			recorder.AddComponent<dataAnalyticRecorder>();
		});
		Play((CharacterManager.STAGE.I, 2f));
		recorder.SetActive(false);
		Assert.Equal(0f, dataAnalyticRecorder.gameplayTime);
		Assert.False(Directory.Exists(TimeData));
		NoErrors();
	}
}
