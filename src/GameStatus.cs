using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// State shared by the scripts; each of them reads and sets it here.
/// </summary>
public class GameStatus
{
	public static int currentTextBulletUid = 1;
	public static bool hasLoadUnitDisplay = false;
	public static SceneState currentSceneState = SceneState.loading;
	public static BoardStatus currentBoardStatus;
	public static GameType currentGameType = GameType.none;
	// 0 none asked, 1 two players, 2 against the computer; UnitDisplayManager resets it after use.
	public static int readyToStartStageType = 0;
	public static bool readyToReturnTitle = false;
	public static List<TextBullet> textBulletList = new List<TextBullet>();
	
	/// <summary>
	/// A new flying text starts just past the right edge, at a random height above the board.
	/// </summary>
	public static Rect getBulletTextRect(int textLength)
	{
		return new Rect(Screen.width, Random.Range(20F, 180F), textLength * 24, 30);
	}
}
