using UnityEngine;
using Xunit;

// J02 Scene transition: LoadLevel(i) loads TRANSITION, whose LoadLevelTransition loads i once unused assets are unloaded.
public class J02TransitionTests : GameTest {
	[Fact]
	public void LoadLevelGoesThroughTheTransitionSceneOnceAssetsAreUnloaded () {
		SaveAndLoad save = null;
		GameObject title = null;
		Host.Build(() => {
			save = Obj("SaveAndLoad").AddComponent<SaveAndLoad>();
			title = Obj("TitleScreenManager");
		});
		Transition.Follow(() => {
			LoadLevelTransition.LoadLevel(LevelIndex.MAIN_GAME);
			Host.Step();
			Assert.Equal(new[] { LevelIndex.TRANSITION }, Host.SceneLoads);
			Assert.True(title == null);

			// Start asks Resources to unload; the load waits for it
			Host.Step();
			Assert.Equal(new[] { LevelIndex.TRANSITION }, Host.SceneLoads);
			Host.Frames(3);
			Assert.Equal(new[] { LevelIndex.TRANSITION, LevelIndex.MAIN_GAME }, Host.SceneLoads);
			Assert.True(save != null);
			NoErrors();
		});
	}
}
