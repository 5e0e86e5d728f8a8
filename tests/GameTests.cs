/*
 * Plays the game through ExampleHost as a player would: each test builds a fresh host, clicks
 * buttons found in its screen text or board cells by their pixel centre, lets frames pass with
 * Wait, and then checks the printed board, the shared GameStatus fields or the console output.
 * CaptureTheLastAttacker edits the BoardStatus arrays so that a single choose-and-move ends a
 * game.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game as the example runs it: clicks and waits in, screen text out.
public class GameTests
{
	ExampleHost host;

	/// <summary>
	/// Reset has to come first, because the host's constructor already calls Start and runs the
	/// first frame against the shared static state.
	/// </summary>
	public GameTests()
	{
		TestState.Reset();
		host = new ExampleHost();
	}

	void ClickCell(int col, int row)
	{
		// Cells are 64 px, with the board's left edge at x 14 and its bottom at y 224, counted
		// from the bottom; (2,3) gives the centre 110, 384.
		host.Click(14 + 64 * col - 32, 224 + 64 * row - 32);
	}

	void ClickButton(string text)
	{
		// Uses the position ScreenText prints for the button drawn in the last frame; for the rect
		// (170, 840, 200, 60) that is 270 and 960 - 840 - 30 = 90.
		Match button = Regex.Match(host.ScreenText(), "button " + text + @" \[click (\d+) (\d+)\]");
		Assert.True(button.Success, text + " is not on screen");
		host.Click(int.Parse(button.Groups[1].Value), int.Parse(button.Groups[2].Value));
	}

	// Each board cell's text, row 1 first.
	string[] Board()
	{
		string[,] cells = host.Board();
		// Index i is (row - 1) * 8 + (col - 1), so i = 10 is cell (3,2).
		return Enumerable.Range(0, 64).Select(i => cells[i % 8, i / 8]).ToArray();
	}

	string Highlighted()
	{
		string[] board = Board();
		// Listed by row, then column; an empty string when no cell ends in "*".
		return string.Join(" ", Enumerable.Range(0, 64).Where(i => board[i].EndsWith("*")).Select(i => (i % 8 + 1) + "," + (i / 8 + 1)));
	}

	// Leaves one attacker, on (4,4), where the civilian on (2,3) captures it.
	void CaptureTheLastAttacker()
	{
		ClickButton("人机对战");
		BoardStatus b = GameStatus.currentBoardStatus;
		for (int id = 1; id <= 12; id++)
		{
			b.partyMatrix[b.posXList[1, id - 1] - 1, b.posYList[1, id - 1] - 1] = 0;
		}
		b.ClearBoard();
		b.posXList[0, 6] = 2;
		b.posYList[0, 6] = 3;
		// Attacker 1 is set on (4,4) in both the matrices and its position lists, a knight's jump
		// from the level 0 civilian on (2,3).
		b.partyMatrix[3, 3] = 2;
		b.idMatrix[3, 3] = 1;
		b.posXList[1, 0] = 4;
		b.posYList[1, 0] = 4;
		ClickCell(2, 3);
		ClickCell(4, 4);
	}

	[Fact]
	public void StartReachesTheTitleAndBothModes()
	{
		Assert.Equal(SceneState.title, GameStatus.currentSceneState);
		ClickButton("人机对战");
		Assert.Equal(GameType.LocalPVE, GameStatus.currentGameType);
		string[] board = Board();
		Assert.Equal(24, board.Count(c => c != ".."));
		for (int i = 0; i < 64; i++)
		{
			int row = i / 8 + 1;
			// Columns 1 and 8 stay empty, and rows 2, 3, 6 and 7 hold six pieces each, which makes
			// the 24 counted above.
			string expected = (i % 8 == 0 || i % 8 == 7) ? ".." : row == 2 || row == 3 ? "r0" : row == 6 || row == 7 ? "b0" : "..";
			Assert.Equal(expected, board[i]);
		}
		ClickButton("返回标题");
		ClickButton("双人对战");
		Assert.Equal(GameType.LocalPVP, GameStatus.currentGameType);
		Assert.Equal(SceneState.playing, GameStatus.currentSceneState);
	}

	[Fact]
	public void ChoosingHighlightsExactlyTheMovesAndCancels()
	{
		ClickButton("双人对战");
		ClickCell(2, 6);
		Assert.Equal("", Highlighted());
		ClickCell(2, 3);
		// (2,3) carries the chosen piece's own mark; (4,4) and (3,5) are its moves.
		Assert.Equal("2,3 4,4 3,5", Highlighted());
		ClickCell(5, 5);
		Assert.Equal("", Highlighted());
		Assert.Equal(PlayingState.none, GameStatus.currentBoardStatus.currentPlayingState);
	}

	[Fact]
	public void MovingAPieceHandsTheTurnOn()
	{
		ClickButton("双人对战");
		ClickCell(2, 3);
		ClickCell(4, 4);
		Assert.Equal("r0", host.Board()[3, 3]);
		Assert.Equal("..", host.Board()[1, 2]);
		Assert.Equal(2, GameStatus.currentBoardStatus.currentTurnPlayer);
	}

	[Fact]
	public void TheComputerAnswersAfterTwoSeconds()
	{
		ClickButton("人机对战");
		ClickCell(2, 3);
		ClickCell(4, 4);
		string[] before = Board();
		// After 15 frames the computer has not moved; after 25, one attacker has left a cell and
		// reached another.
		host.Wait(1.5F);
		Assert.Equal(before, Board());
		host.Wait(1);
		string[] after = Board();
		Assert.Equal(1, Enumerable.Range(0, 64).Count(i => before[i] == "b0" && after[i] != "b0"));
		Assert.Equal(1, Enumerable.Range(0, 64).Count(i => before[i] != "b0" && after[i] == "b0"));
		Assert.Equal(1, GameStatus.currentBoardStatus.currentTurnPlayer);
		Assert.Equal(PlayingState.none, GameStatus.currentBoardStatus.currentPlayingState);
	}

	[Fact]
	public void PassHandsTheTurnToTheAttackers()
	{
		ClickButton("双人对战");
		ClickButton("平民原地不动");
		Assert.Equal(2, GameStatus.currentBoardStatus.currentTurnPlayer);
		// Only a button line has the text followed by " [", so this checks that the button is no
		// longer drawn.
		Assert.DoesNotContain("平民原地不动 [", host.ScreenText());

		ClickButton("返回标题");
		ClickButton("人机对战");
		string[] before = Board();
		ClickButton("平民原地不动");
		host.Wait(2.5F);
		Assert.NotEqual(before, Board());
		Assert.Equal(1, GameStatus.currentBoardStatus.currentTurnPlayer);
	}

	[Fact]
	public void CapturingTheLastAttackerShowsTheEndings()
	{
		CaptureTheLastAttacker();
		Assert.Equal(SceneState.gameover, GameStatus.currentSceneState);
		string screen = host.ScreenText();
		Assert.Contains("平民结局： 正当防卫", screen);
		Assert.Contains("歹徒结局： 被反杀", screen);
		Assert.Contains("总结局8： 沉默的沙袋2", screen);
		ClickButton("返回标题");
		Assert.Equal(SceneState.title, GameStatus.currentSceneState);
		// Board skips pieces parked off the board, so every cell reads "..".
		Assert.All(Board(), c => Assert.Equal("..", c));
	}

	[Fact]
	public void ACapturePlaysItsSoundOnceAndVolumeReachesAllSources()
	{
		// AudioSource.Play writes each sound to the console, so the output is captured here and
		// restored even if the capture throws.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			CaptureTheLastAttacker();
			host.Wait(0.5F);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Single(Regex.Matches(output.ToString(), @"\[sound\] sound\d"));
		Assert.Contains("[sound] sound4 ", output.ToString());

		GameSound.volume = 50;
		GameSound.soundChanged = true;
		host.Wait(0.1F);
		Assert.All(host.soundList, s => Assert.Equal(0.5F, s.GetComponent<AudioSource>().volume));
	}

	[Fact]
	public void ACapturesFlyingTextCrossesTheScreenAndLeaves()
	{
		CaptureTheLastAttacker();
		Assert.Contains("平民打了歹徒一掌", host.ScreenText());
		// 100 frames of 0.1 s; a text is removed once its right edge passes x 0.
		host.Wait(10);
		Assert.DoesNotContain("平民打了歹徒一掌", host.ScreenText());
	}
}
