using System;
using Xunit;

// The scripts share static state, so the tests run one at a time, each from a fresh start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestState
{
	public static void Reset()
	{
		GameStatus.currentSceneState = SceneState.loading;
		GameStatus.hasLoadUnitDisplay = false;
		GameStatus.readyToStartStageType = 0;
		GameStatus.readyToReturnTitle = false;
		GameStatus.currentGameType = GameType.none;
		GameStatus.currentBoardStatus = null;
		GameStatus.textBulletList.Clear();
		GameSound.volume = 100;
		GameSound.soundChanged = false;
		Array.Clear(GameSound.isSoundStart);
	}
}
