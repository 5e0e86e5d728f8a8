using UnityEngine;

/// <summary>
/// The game's screen: title, playing and gameover buttons, the endings and the flying texts. It
/// talks to the other scripts only through GameStatus. The board covers GUI y 224 to 736, so
/// everything here lies above or below it.
/// </summary>
public class GUIManager : MonoBehaviour
{
	void Update()
	{
		if (GameStatus.currentSceneState == SceneState.loading && GameStatus.hasLoadUnitDisplay)
		{
			GameStatus.currentSceneState = SceneState.title;
		}
		// Flying texts move left and leave once wholly past the left edge.
		for (int i = GameStatus.textBulletList.Count - 1; i >= 0; i--)
		{
			TextBullet currentBullet = GameStatus.textBulletList[i];
			currentBullet.position.x -= currentBullet.speed * Time.deltaTime;
			if (currentBullet.position.x + currentBullet.position.width < 0)
			{
				GameStatus.textBulletList.RemoveAt(i);
			}
		}
	}
	
	void OnGUI()
	{
		if (GameStatus.currentSceneState == SceneState.title)
		{
			if (GUI.Button(new Rect(170, 760, 200, 60), "双人对战"))
			{
				GameStatus.readyToStartStageType = 1;
			}
			if (GUI.Button(new Rect(170, 840, 200, 60), "人机对战"))
			{
				GameStatus.readyToStartStageType = 2;
			}
		}
		else if (GameStatus.currentSceneState == SceneState.playing)
		{
			// A pass is offered to the civilians only, with no piece chosen.
			if (GameStatus.currentBoardStatus.currentTurnPlayer == 1 && GameStatus.currentBoardStatus.currentPlayingState == PlayingState.none)
			{
				if (GUI.Button(new Rect(20, 760, 240, 60), "平民原地不动"))
				{
					GameStatus.currentBoardStatus.GiveUpOneHand();
				}
			}
			if (GUI.Button(new Rect(280, 760, 240, 60), "返回标题"))
			{
				GameStatus.readyToReturnTitle = true;
			}
		}
		else if (GameStatus.currentSceneState == SceneState.gameover)
		{
			GUI.Label(new Rect(20, 760, 240, 90), GameStatus.currentBoardStatus.endingStr[0]);
			GUI.Label(new Rect(280, 760, 240, 90), GameStatus.currentBoardStatus.endingStr[1]);
			GUI.Label(new Rect(20, 860, 240, 60), GameStatus.currentBoardStatus.endingTotalStr);
			if (GUI.Button(new Rect(280, 860, 240, 60), "返回标题"))
			{
				GameStatus.readyToReturnTitle = true;
			}
		}
		foreach (TextBullet currentBullet in GameStatus.textBulletList)
		{
			GUI.color = currentBullet.color;
			GUI.Label(currentBullet.position, currentBullet.text);
		}
	}
}
