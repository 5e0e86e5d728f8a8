/*
 * Draws the 8×8 board and runs play each frame from the shared GameStatus. It starts a match when
 * the title screen asks for one and feeds mouse clicks to the current BoardStatus in two steps:
 * pick a piece, then pick a target. It also runs the AI turn after a two-second delay and returns
 * to the title when asked. All sprites are created once at load and kept in pools, so hiding one
 * means moving it 10 units left of the board and redrawing only repositions them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDisplayManager : MonoBehaviour
{
	public GameObject shineCellPrefab;
	public GameObject[] chessRedPrefab = new GameObject[4];
	public GameObject[] chessBlackPrefab = new GameObject[4];
	
	List<GameObject> shineCellList = new List<GameObject>();
	List<GameObject> chessRedList = new List<GameObject>();
	List<GameObject> chessBlackList = new List<GameObject>();
	
	/// <summary>
	/// Counts the seconds waited during the AI's turn, and the AI moves once this passes 2.
	/// </summary>
	float AICD = 0;
	
	void Start()
	{
		InitShineCellInLoading();
		InitChessInLoading();
		
		// Signals that the pools exist, which the other methods need because they index into them.
		GameStatus.hasLoadUnitDisplay = true;
	}
	
	void InitShineCellInLoading()
	{
		for (int y = 1; y <= 8; y++)
		{
			for (int x = 1; x <= 8; x++)
			{
				// Creates one highlight per cell, indexed as (row-1)*8 + (column-1).
				shineCellList.Add((GameObject)Instantiate(shineCellPrefab, Vector3.zero, Quaternion.Euler(0, 0, 0)));
				shineCellList[shineCellList.Count - 1].transform.parent = transform;
			}
		}
		HideShineCell();
	}
	
	void InitChessInLoading()
	{
		for (int lv = 1; lv <= 4; lv++)
		{
			for (int row = 1; row <= 2; row++)
			{
				for (int j = 1; j <= 8; j++)
				{
					// Builds four blocks of 16 pieces, one block per level. The prefab comes from
					// the current theme's group of four, so theme 2 at level 3 uses prefab 6. The
					// starting positions are off-board and get replaced by UpdateChessDisplay.
					chessRedList.Add((GameObject)Instantiate(chessRedPrefab[(GameSlot.currentChessThemeId - 1) * 4 + lv - 1], Vector3.zero, Quaternion.Euler(0, 0, 0)));
					chessRedList[chessRedList.Count - 1].transform.parent = transform;
					chessRedList[chessRedList.Count - 1].transform.localPosition = new Vector3(-2.24F + (j - 1) * 0.64F - 10, -2.24F + (row - 1) * 0.64F, 0);
				}
			}
		}
		for (int lv = 1; lv <= 4; lv++)
		{
			for (int row = 7; row <= 8; row++)
			{
				for (int j = 1; j <= 8; j++)
				{
					chessBlackList.Add((GameObject)Instantiate(chessBlackPrefab[(GameSlot.currentChessThemeId - 1) * 4 + lv - 1], Vector3.zero, Quaternion.Euler(0, 0, 0)));
					chessBlackList[chessBlackList.Count - 1].transform.parent = transform;
					chessBlackList[chessBlackList.Count - 1].transform.localPosition = new Vector3(-2.24F + (j - 1) * 0.64F - 10, -2.24F + (row - 1) * 0.64F, 0);
				}
			}
		}
	}
	
	void Update()
	{
		if (GameStatus.currentSceneState == SceneState.title)
		{
			CheckGameStart();
		}
		else if (GameStatus.currentSceneState == SceneState.playing)
		{
			if (GameStatus.currentBoardStatus.currentPlayingState == PlayingState.AIThinking)
			{
				AICD += Time.deltaTime;
				if (AICD > 2.0F)
				{
					AICD = 0;
					GameStatus.currentBoardStatus.AIThinking();
					UpdateChessDisplay();
				}
			}
			else
			{
				// In PVE, only player 1 takes mouse input.
				if (GameStatus.currentGameType == GameType.LocalPVP || (GameStatus.currentGameType == GameType.LocalPVE && GameStatus.currentBoardStatus.currentTurnPlayer == 1))
				{
					CheckBoardTouch();
				}
				// Checked each frame while no AI move is pending, after which CheckGameEnd handles
				// any request to return to the title.
				GameStatus.currentBoardStatus.CheckGameOver();
				CheckGameEnd();
			}
		}
		else if (GameStatus.currentSceneState == SceneState.gameover)
		{
			CheckGameEnd();
		}
	}
	
	void CheckGameStart()
	{
		if (GameStatus.readyToStartStageType > 0)
		{
			CreateGame(GameStatus.readyToStartStageType);
			// Cleared so that one request starts only one match.
			GameStatus.readyToStartStageType = 0;
		}
	}
	
	void CreateGame(int type = 1)
	{
		// Type 1 is a two-player match and type 2 is against the AI, while any other value only
		// switches the scene to playing.
		if (type == 1)
		{
			GameStatus.currentBoardStatus = new BoardStatus();
			UpdateChessDisplay();
			GameStatus.currentGameType = GameType.LocalPVP;
		}
		else if (type == 2)
		{
			GameStatus.currentBoardStatus = new BoardStatus();
			UpdateChessDisplay();
			GameStatus.currentGameType = GameType.LocalPVE;
		}
		GameStatus.currentSceneState = SceneState.playing;
	}
	
	void CheckGameEnd()
	{
		if (GameStatus.readyToReturnTitle)
		{
			HideShineCell();
			// The board is cleared before the redraw so that no pieces stay visible on the title
			// screen.
			GameStatus.currentBoardStatus.ClearBoard();
			UpdateChessDisplay();
			GameStatus.readyToReturnTitle = false;
			GameStatus.currentSceneState = SceneState.title;
		}
	}
	
	void CheckBoardTouch()
	{
		// On this platform family a touch with two or more fingers is ignored, so it does not
		// select cells.
		if (SystemInfo.operatingSystemFamily == OperatingSystemFamily.Other)
		{
			if (Input.touchCount >= 2)
			{
				return;
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			// The board covers screen pixels 14-526 across and 224-736 up, split into 64-pixel
			// cells.
			if (Input.mousePosition.x > 14
				&& Input.mousePosition.x < 526
				&& Input.mousePosition.y > 224
				&& Input.mousePosition.y < 736)
			{
				for (int i = 1; i <= 8; i++)
				{
					for (int j = 1; j <= 8; j++)
					{
						// The bounds are strict, so a click exactly on a cell edge hits no cell.
						// For example, mouse position (100, 300) lies in column j = 2 (78-142) and
						// row i = 2 (288-352).
						if (Input.mousePosition.x > 14 + (j - 1) * 64
							&& Input.mousePosition.x < 14 + j * 64
							&& Input.mousePosition.y > 224 + (i - 1) * 64
							&& Input.mousePosition.y < 224 + i * 64)
						{
							if (GameStatus.currentBoardStatus.currentPlayingState == PlayingState.none)
							{
								// Only a piece owned by the player whose turn it is can be picked.
								if (GameStatus.currentBoardStatus.partyMatrix[j - 1, i - 1] == GameStatus.currentBoardStatus.currentTurnPlayer)//防止下象棋的时候拿起对家的子
								{
									GameStatus.currentBoardStatus.currentPlayingState = PlayingState.choosed;
									GameStatus.currentBoardStatus.choosedX = j;
									GameStatus.currentBoardStatus.choosedY = i;
									GameStatus.currentBoardStatus.CheckCanMoveHere();
								}
							}
							else if (GameStatus.currentBoardStatus.currentPlayingState == PlayingState.choosed)
							{
								// A click on a cell that is not a legal target cancels the
								// selection rather than picking another piece.
								if (GameStatus.currentBoardStatus.canMoveHere[j - 1, i - 1])
								{
									GameStatus.currentBoardStatus.targetX = j;
									GameStatus.currentBoardStatus.targetY = i;
									GameStatus.currentBoardStatus.MoveChess();
									UpdateChessDisplay();
								}
								else
								{
									GameStatus.currentBoardStatus.currentPlayingState = PlayingState.none;
									GameStatus.currentBoardStatus.ClearCanMoveMatrix();
								}
							}
							// Refreshed after any click inside a cell, so the highlights follow
							// the new selection state.
							UpdateShineCell();
						}
					}
				}
			}
		}
	}
	
	void UpdateShineCell()
	{
		HideShineCell();
		if (GameStatus.currentBoardStatus.currentPlayingState == PlayingState.choosed)
		{
			// Shows the chosen cell and then every cell marked in canMoveHere, while all other
			// highlights stay hidden.
			shineCellList[(GameStatus.currentBoardStatus.choosedY - 1) * 8 + GameStatus.currentBoardStatus.choosedX - 1].transform.localPosition
			= new Vector3(-2.24F + (GameStatus.currentBoardStatus.choosedX - 1) * 0.64F, (-2.24F + (GameStatus.currentBoardStatus.choosedY - 1) * 0.64F), 0);
		}
		for (int i = 1; i <= 8; i++)
		{
			for (int j = 1; j <= 8; j++)
			{
				if (GameStatus.currentBoardStatus.canMoveHere[j - 1, i - 1])
				{
					shineCellList[(i - 1) * 8 + j - 1].transform.localPosition
						= new Vector3(-2.24F + (j - 1) * 0.64F, (-2.24F + (i - 1) * 0.64F), 0);
				}
			}
		}
	}
	
	void HideShineCell()
	{
		for (int i = 1; i <= 8; i++)
		{
			for (int j = 1; j <= 8; j++)
			{
				// Uses the same layout as the board positions, shifted 10 units left so it is out
				// of view.
				shineCellList[(i - 1) * 8 + j - 1].transform.localPosition
					= new Vector3(-2.24F + (j - 1) * 0.64F - 10, (-2.24F + (i - 1) * 0.64F), 0);
			}
		}
	}
	
	void UpdateChessDisplay()
	{
		for (int i = 1; i <= 64; i++)
		{
			// Every pooled piece is hidden first, and only pieces with on-board positions are
			// brought back.
			chessRedList[i - 1].transform.localPosition = new Vector3(-10, 0, 0);
			chessBlackList[i - 1].transform.localPosition = new Vector3(-10, 0, 0);
		}
		for (int i = 1; i <= 2; i++)
		{
			for (int j = 1; j <= 12; j++)
			{
				// Side 1 is red and side 2 is black, with up to 12 pieces each, and coordinates
				// outside 1-8 leave a piece hidden.
				int x = GameStatus.currentBoardStatus.posXList[i - 1, j - 1];
				int y = GameStatus.currentBoardStatus.posYList[i - 1, j - 1];
				if (x >= 1 && x <= 8 && y >= 1 && y <= 8)
				{
					if (i == 1)
					{
						// The pool index is the cell's level * 16 + piece number - 1, so the level
						// picks the block. For example, red piece 3 at (2, 5) with level 1 uses
						// index 18 and is placed at (-1.6, 0.32).
						chessRedList[GameStatus.currentBoardStatus.lvMatrix[x - 1, y - 1] * 16 + j - 1].transform.localPosition = new Vector3(-2.24F + (x - 1) * 0.64F, (-2.24F + (y - 1) * 0.64F), 0);
					}
					else
					{
						chessBlackList[GameStatus.currentBoardStatus.lvMatrix[x - 1, y - 1] * 16 + j - 1].transform.localPosition = new Vector3(-2.24F + (x - 1) * 0.64F, (-2.24F + (y - 1) * 0.64F), 0);
					}
				}
			}
		}
	}
}
