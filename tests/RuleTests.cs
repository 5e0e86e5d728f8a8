/*
 * Checks the rules in BoardStatus, MyMathf, SlotData and TextBullet directly, with no host and no
 * frames. Boards are built by hand: EmptyBoard zeroes the party and id matrices, Put writes a
 * piece into the cell matrices, indexed [x - 1, y - 1], and into the per-piece lists, indexed
 * [party - 1, id - 1], and Choose and Move set the chosen and target cells before the method under
 * test runs. Each test starts from TestState.Reset, because the bullet list, the sound flags and
 * the game type are static.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class RuleTests
{
	public RuleTests()
	{
		TestState.Reset();
	}

	/// <summary>
	/// A new BoardStatus holds the 24 starting pieces; zeroing the party and id matrices leaves
	/// only what Put adds. The one-argument Array.Clear zeroes every element.
	/// </summary>
	static BoardStatus EmptyBoard(int turn)
	{
		BoardStatus b = new BoardStatus();
		b.ClearBoard();
		System.Array.Clear(b.idMatrix);
		System.Array.Clear(b.partyMatrix);
		b.currentTurnPlayer = turn;
		return b;
	}

	/// <summary>
	/// Both views must agree; Put(b, 2, 3, 5, 6, 1, 2) writes partyMatrix[4, 5] = 2, lvList[1, 2] =
	/// 1, expList[1, 2] = 2 and position (5, 6).
	/// </summary>
	static void Put(BoardStatus b, int party, int id, int x, int y, int lv = 0, int exp = 0)
	{
		b.partyMatrix[x - 1, y - 1] = party;
		b.idMatrix[x - 1, y - 1] = id;
		b.lvMatrix[x - 1, y - 1] = lv;
		b.expMatrix[x - 1, y - 1] = exp;
		b.lvList[party - 1, id - 1] = lv;
		b.expList[party - 1, id - 1] = exp;
		b.posXList[party - 1, id - 1] = x;
		b.posYList[party - 1, id - 1] = y;
	}

	static void Choose(BoardStatus b, int x, int y)
	{
		b.currentPlayingState = PlayingState.choosed;
		b.choosedX = x;
		b.choosedY = y;
	}

	static void Move(BoardStatus b, int x1, int y1, int x2, int y2)
	{
		Choose(b, x1, y1);
		b.targetX = x2;
		b.targetY = y2;
		b.MoveChess();
	}

	// The highlighted cells as "x,y", ordered by x then y.
	static string Moves(BoardStatus b, int x, int y)
	{
		Choose(b, x, y);
		b.CheckCanMoveHere();
		StringBuilder s = new StringBuilder();
		for (int i = 1; i <= 8; i++)
			for (int j = 1; j <= 8; j++)
				if (b.canMoveHere[i - 1, j - 1])
					s.Append(i + "," + j + " ");
		// Each highlighted cell needs exactly one candidate move. The string ends in a space, so
		// "3,5 4,4 " splits into three parts for two moves, and "" splits into one part for none.
		Assert.Equal(s.ToString().Split(' ').Length - 1, b.moveSolutionList.Count);
		return s.ToString().Trim();
	}

	// A game over with one party gone and the given fatal attacks of each party and attacks of party 2.
	static BoardStatus Ending(int deadParty, int civilianFatal, int attackerFatal, int attackerAttacks)
	{
		// A fresh board still has both sides; zeroing the dead party's twelve positions is what
		// makes CheckGameOver report that party as dead.
		BoardStatus b = new BoardStatus();
		for (int i = 0; i < 12; i++)
		{
			b.posXList[deadParty - 1, i] = 0;
			b.posYList[deadParty - 1, i] = 0;
		}
		b.fatalAttackCount[0] = civilianFatal;
		b.fatalAttackCount[1] = attackerFatal;
		b.attackCount[1] = attackerAttacks;
		b.CheckGameOver();
		return b;
	}

	[Fact]
	public void ResetBoardPutsTwelvePiecesASideOnTheirRows()
	{
		BoardStatus b = new BoardStatus();
		for (int party = 1; party <= 2; party++)
		{
			for (int id = 1; id <= 12; id++)
			{
				int x = b.posXList[party - 1, id - 1];
				int y = b.posYList[party - 1, id - 1];
				Assert.Equal(party, b.partyMatrix[x - 1, y - 1]);
				Assert.Equal(id, b.idMatrix[x - 1, y - 1]);
				Assert.Contains(y, party == 1 ? new[] { 2, 3 } : new[] { 6, 7 });
			}
			Assert.Equal(12, b.partyMatrix.Cast<int>().Count(p => p == party));
		}
		Assert.Equal(1, b.currentTurnPlayer);
	}

	[Fact]
	public void CheckCanMoveHereFollowsTheWeaponLevel()
	{
		// Level 0 jumps like a knight: not onto the outer ring nor onto its own pieces.
		Assert.Equal("3,5 4,4", Moves(new BoardStatus(), 2, 3));

		// Rays stop before own pieces at (6,6) and (6,4), on enemies at (3,5) and (4,6), and at the ring.
		string[] expected = {
			"2,2 3,3 3,5 5,3 5,5 6,2",
			"2,4 3,4 4,2 4,3 4,5 4,6 5,4",
			"2,2 2,4 3,3 3,4 3,5 4,2 4,3 4,5 4,6 5,3 5,4 5,5 6,2" };
		// From (4,4), level 1 gives the four diagonal rays, level 2 the four straight ones and
		// level 3 both, as the expected lists show.
		for (int lv = 1; lv <= 3; lv++)
		{
			BoardStatus b = EmptyBoard(1);
			Put(b, 1, 1, 4, 4, lv);
			Put(b, 1, 2, 6, 6);
			Put(b, 1, 3, 6, 4);
			Put(b, 2, 1, 3, 5);
			Put(b, 2, 2, 4, 6);
			Assert.Equal(expected[lv - 1], Moves(b, 4, 4));
		}
	}

	[Fact]
	public void PlainMoveMovesThePieceAndHandsTheTurnOn()
	{
		// The game type is static and decides the state after the move, so it is set before each
		// board is built; against the computer the board is left in AIThinking.
		foreach (GameType type in new[] { GameType.LocalPVP, GameType.LocalPVE })
		{
			GameStatus.currentGameType = type;
			BoardStatus b = new BoardStatus();
			Move(b, 2, 3, 4, 4);
			Assert.Equal(1, b.partyMatrix[3, 3]);
			Assert.Equal(7, b.idMatrix[3, 3]);
			Assert.Equal(0, b.partyMatrix[1, 2]);
			Assert.Equal(4, b.posXList[0, 6]);
			Assert.Equal(4, b.posYList[0, 6]);
			Assert.Equal(2, b.currentTurnPlayer);
			Assert.Equal(type == GameType.LocalPVP ? PlayingState.none : PlayingState.AIThinking, b.currentPlayingState);
		}
	}

	[Fact]
	public void CaptureByCiviliansAngersNeighboursCountsAndTakesTheWeapon()
	{
		BoardStatus b = EmptyBoard(1);
		Put(b, 1, 1, 4, 4, 1);
		Put(b, 2, 1, 6, 6, 2);
		Put(b, 2, 2, 7, 6);
		Put(b, 2, 3, 5, 6, 1, 2);
		Put(b, 2, 4, 6, 7, 0, 1);
		// The level 1 civilian captures along a diagonal: (5,5) is empty and (6,6) holds attacker
		// 1 at level 2.
		Move(b, 4, 4, 6, 6);

		Assert.Equal(0, b.posXList[1, 0] + b.posYList[1, 0]);
		// Neighbours gain exp only while exp + level stays below 3.
		Assert.Equal(new[] { 1, 2, 2 }, new[] { b.expList[1, 1], b.expList[1, 2], b.expList[1, 3] });
		// Attacker 2 (level 0, exp 0) goes to 1 and attacker 4 (level 0, exp 1) to 2, while
		// attacker 3 (level 1, exp 2) stays at 2; hence two angry texts.
		Assert.Equal(new[] { 1, 2, 2 }, new[] { b.expMatrix[6, 5], b.expMatrix[4, 5], b.expMatrix[5, 6] });
		Assert.Equal(1, b.attackCount[0]);
		Assert.Equal(1, b.fatalAttackCount[0]);
		// Flag index 4 is sound id 5, requested for this level 1 mover.
		Assert.True(GameSound.isSoundStart[4]);
		// The weaker mover takes the victim's level.
		Assert.Equal(2, b.lvMatrix[5, 5]);
		Assert.Equal(2, b.lvList[0, 0]);
		string[] texts = GameStatus.textBulletList.Select(t => t.text).ToArray();
		Assert.Contains("平民用棒球棒击打了歹徒", texts);
		Assert.Contains("平民夺下了砍刀", texts);
		Assert.Equal(2, texts.Count(t => t == "歹徒怒火中烧"));
	}

	[Fact]
	public void AttackerWithExpArmsItselfOnItsCacheRow()
	{
		BoardStatus b = EmptyBoard(2);
		Put(b, 2, 1, 4, 5, 2, 2);
		// Moving onto row 7 with exp 2 at level 2 lifts the attacker to level 3 and clears its exp
		// in both views.
		Move(b, 4, 5, 4, 7);
		Assert.Equal(3, b.lvMatrix[3, 6]);
		Assert.Equal(3, b.lvList[1, 0]);
		Assert.Equal(0, b.expMatrix[3, 6] + b.expList[1, 0]);
		Assert.Contains("歹徒从后备箱里取出了猎枪", GameStatus.textBulletList.Select(t => t.text));
	}

	[Fact]
	public void CheckGameOverPicksTheEndingFromTheCounters()
	{
		// CheckGameOver leaves the scene unchanged while both sides remain, so the scene is set to
		// playing first.
		GameStatus.currentSceneState = SceneState.playing;
		BoardStatus b = new BoardStatus();
		b.CheckGameOver();
		Assert.Equal(0, b.deadParty);
		Assert.Equal(SceneState.playing, GameStatus.currentSceneState);

		// The arguments are the dead party, civilian fatal attacks, attacker fatal attacks and
		// attacker attacks; these three calls give endings 3, 9 and 13.
		b = Ending(1, 0, 0, 0);
		Assert.Equal(1, b.deadParty);
		Assert.Equal("歹徒结局：\n故意伤害致死罪，\n10年有期徒刑", b.endingStr[1]);
		Assert.Equal("总结局3：\n沉默的沙袋1", b.endingTotalStr);
		Assert.Equal(SceneState.gameover, GameStatus.currentSceneState);

		b = Ending(2, 1, 1, 0);
		Assert.Equal("平民结局：\n正当防卫", b.endingStr[0]);
		Assert.Equal("总结局9：\n标准正当防卫", b.endingTotalStr);

		b = Ending(2, 2, 0, 1);
		Assert.Equal("平民结局：\n故意伤害致死罪，\n10年有期徒刑", b.endingStr[0]);
		Assert.Equal("总结局13：\n吸铁石", b.endingTotalStr);
	}

	[Fact]
	public void AIThinkingPlaysTheHighestScoredMove()
	{
		// A capture beats plain moves.
		BoardStatus b = EmptyBoard(2);
		Put(b, 2, 1, 4, 6);
		Put(b, 1, 1, 5, 4);
		// The attacker on (4,6) reaches the civilian on (5,4) by a knight's jump, and that capture
		// outscores the plain moves.
		b.AIThinking();
		Assert.Equal(2, b.partyMatrix[4, 3]);
		Assert.Equal(0, b.posXList[0, 0]);

		// An attacker with exp reaching its cache beats the capture.
		b = EmptyBoard(2);
		Put(b, 2, 1, 4, 6);
		Put(b, 1, 1, 5, 4);
		Put(b, 2, 2, 3, 5, 0, 1);
		// Attacker 2 jumps from (3,5) to (4,7) on row 7 and goes from level 0 with exp 1 to level
		// 1, so the civilian on (5,4) is left standing.
		b.AIThinking();
		Assert.Equal(1, b.partyMatrix[4, 3]);
		Assert.Equal(7, b.posYList[1, 1]);
		Assert.Equal(1, b.lvList[1, 1]);
	}

	[Fact]
	public void GiveUpOneHandDoesNothingOnTheAttackersTurn()
	{
		BoardStatus b = new BoardStatus();
		b.currentTurnPlayer = 2;
		b.GiveUpOneHand();
		Assert.Equal(2, b.currentTurnPlayer);
		Assert.Equal(0, b.roundStepCount);
		Assert.Empty(GameStatus.textBulletList);
	}

	[Fact]
	public void MapCellCodeAndDecodeAreInverse()
	{
		for (int n = 0; n <= 61; n++)
		{
			Assert.Equal(n, MyMathf.DecodeMapCell(MyMathf.EncodeMapCell(n)));
		}
		// Values outside 0 to 61 both encode to '0', and '!' decodes to 0.
		Assert.Equal('0', MyMathf.EncodeMapCell(62));
		Assert.Equal('0', MyMathf.EncodeMapCell(-1));
		Assert.Equal(0, MyMathf.DecodeMapCell('!'));
	}

	[Fact]
	public void DirectionsTurnAndAgreeWithDCoef()
	{
		// Directions 1 to 4 wrap at both ends, and BackDirection gives 0 for 5.
		Assert.Equal(1, MyMathf.RightDirection(4));
		Assert.Equal(4, MyMathf.LeftDirection(1));
		Assert.Equal(4, MyMathf.BackDirection(2));
		Assert.Equal(0, MyMathf.BackDirection(5));
		Vector2 p = new Vector2(3, 3);
		for (int d = 1; d <= 8; d++)
		{
			Vector2 step = MyMathf.DCoef(d);
			Assert.Equal(d, MyMathf.DirectionFromP1ToP2(p, new Vector2(p.x + step.x, p.y + step.y)));
		}
		Assert.Equal(0, MyMathf.DirectionFromP1ToP2(p, p));
	}

	[Fact]
	public void NumberCompareAndDoCalc()
	{
		// With 1, 2 against 1 holds and 1 against 2 fails; with -1 it is the reverse; with 0 the
		// pair (1, 2) holds.
		Assert.True(MyMathf.NumberCompare(1, 2, 1));
		Assert.False(MyMathf.NumberCompare(1, 1, 2));
		Assert.True(MyMathf.NumberCompare(-1, 1, 2));
		Assert.False(MyMathf.NumberCompare(-1, 2, 1));
		Assert.True(MyMathf.NumberCompare(0, 1, 2));
		// Opcodes 1 to 3 give the sum, difference and product of 7 and 2; opcodes 4 and 5 give 4
		// and 0.
		Assert.Equal(new[] { 9, 5, 14, 4, 0 }, new[] { 1, 2, 3, 4, 5 }.Select(ope => MyMathf.DoCalc(7, 2, ope)));
	}

	[Fact]
	public void SlotDataReadsBackItsSaveAndFlagsABrokenOne()
	{
		SlotData saved = new SlotData();
		saved.currentSlotVersion = 3;
		saved.maxScore = 99;
		SlotData loaded = new SlotData();
		loaded.LoadFromXMLString(saved.GameSlotXMLString);
		Assert.Equal(3, loaded.currentSlotVersion);
		Assert.Equal(99, loaded.maxScore);
		Assert.Equal(0, loaded.errorId);

		loaded = new SlotData();
		// A slot with only a version element sets errorId to 1.
		loaded.LoadFromXMLString("<slotData><version>2</version></slotData>");
		Assert.Equal(1, loaded.errorId);
	}

	[Fact]
	public void TextBulletUidsWrapAfter2000()
	{
		// Reset leaves the uid counter alone, so it is set here; at 2000 the bullet takes 2000 and
		// the next one gets 1.
		GameStatus.currentTextBulletUid = 2000;
		Assert.Equal(2000, new TextBullet("a", new Rect(), Color.black).uid);
		Assert.Equal(1, new TextBullet("b", new Rect(), Color.black).uid);
	}
}
