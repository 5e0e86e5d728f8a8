/*
 * Holds the state of an 8x8 board game between party 1 and party 2 and applies its rules. It sets
 * up pieces, lists the moves open to a selected piece, carries out moves and captures, lets party
 * 2 pick its own move, and decides how the game ends. Cells use 1-based coordinates stored at
 * [x-1, y-1]. Each piece is tracked both in per-cell matrices and in per-party lists indexed by
 * its id, so every move has to update both. A piece's level picks its movement pattern (knight,
 * bishop, rook, or bishop plus rook) and its attack text and sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardStatus
{
	/// <summary>
	/// CheckCanMoveHere only computes moves in PlayingState.choosed. MoveChess and GiveUpOneHand
	/// set this to none or AIThinking for the next turn.
	/// </summary>
	public PlayingState currentPlayingState;

	/// <summary>
	/// Per-party piece id, 1 to 12, with 0 for an empty cell. Both parties number their pieces from
	/// 1, so an id only names a piece together with partyMatrix.
	/// </summary>
	public int[,]	idMatrix 		= new int[8,8];
	/// <summary>
	/// 0 is empty, 1 or 2 is the owner. The opponent of party p is always found as 3 - p.
	/// </summary>
	public int[,]	partyMatrix 	= new int[8,8];
	/// <summary>
	/// Experience of the piece on this cell. MoveChess carries it along when the piece moves.
	/// </summary>
	public int[,]	expMatrix 		= new int[8,8];
	/// <summary>
	/// Weapon level 0 to 3. It indexes weaponName and attackDesc and selects the movement pattern
	/// in CheckCanMoveHere and AIThinking.
	/// </summary>
	public int[,]	lvMatrix 		= new int[8,8];
	/// <summary>
	/// Value 2 cannot be stood on. ResetBoard leaves a ring of 2 around the 6x6 centre, so move
	/// scans stop there before reaching the array edge.
	/// </summary>
	public int[,]	terrainMatrix	= new int[8,8];
	/// <summary>
	/// Written by the move checks and cleared by ClearCanMoveMatrix at the start of
	/// CheckCanMoveHere and MoveChess.
	/// </summary>
	public bool[,]	canMoveHere		= new bool[8,8];
	/// <summary>
	/// Holds the party whose piece, on landing here, turns experience into level in
	/// TakeOutWeaponFromBackup. Unlike the piece matrices, it stays with the cell.
	/// </summary>
	public int[,]	weaponMatrix	= new int[8,8];
	
	/// <summary>
	/// Per-piece lists indexed [party-1, id-1]. There are 16 slots, but setup and every scan use
	/// only the first 12.
	/// </summary>
	public int[,]	expList			= new int[2,16];
	public int[,]	lvList			= new int[2,16];
	public int[,]	posXList		= new int[2,16];
	/// <summary>
	/// A position of 0 marks a captured piece. CheckGameOver and AIThinking treat a slot as alive
	/// only when both X and Y are above 0.
	/// </summary>
	public int[,]	posYList		= new int[2,16];

	public int		choosedX;
	public int		choosedY;
	public int		targetX;
	public int		targetY;
	/// <summary>
	/// Always 1 or 2 and flipped with 3 - value. The constructor's call to ResetBoard replaces this
	/// initial 2 with 1.
	/// </summary>
	public int		currentTurnPlayer		= 2;
	public int		roundStepCount;
	public int		deadParty;
	public bool		readyToUpdataCOPvP;

	/// <summary>
	/// Indexed by level, so weaponName[lv] names a piece's current weapon.
	/// </summary>
	string[]		weaponName	= {"手掌", "棒球棍", "砍刀", "猎枪"};
	/// <summary>
	/// Indexed by the attacker's level. MoveChess swaps S for the attacker's party name and E for
	/// the victim's.
	/// </summary>
	string[]		attackDesc	= {"S打了E一掌", "S用棒球棒击打了E", "S用砍刀砍了E一下", "S对E开了一枪"};
	/// <summary>
	/// Indexed by party - 1.
	/// </summary>
	string[]		partyName	= {"平民", "歹徒"};

	/// <summary>
	/// Captures per party; fatalAttackCount counts only captures made at level above 0. JudgeEnding
	/// reads both.
	/// </summary>
	public int[]	attackCount = new int[2];
	public int[]	fatalAttackCount = new int[2];
	public string[]	endingStr = new string[2];
	public string	endingTotalStr = string.Empty;

	/// <summary>
	/// Scored candidate moves, appended by AddMoveSolutionWithCalcProb during each move check.
	/// </summary>
	public List<MoveSolution> moveSolutionList = new List<MoveSolution>();

	public BoardStatus()
	{
		ResetBoard ();
	}

	public void ResetBoard()
	{
		// Empties every cell and marks all of them unstandable; the loops below then open the
		// centre and place pieces.
		for (int j = 1; j <= 8; j ++) {
			for (int i = 1; i <= 8; i ++) {
				idMatrix[i-1,j-1] 		= 0;
				partyMatrix[i-1,j-1] 	= 0;
				expMatrix[i-1,j-1]		= 0;
				lvMatrix[i-1,j-1]		= 0;
				terrainMatrix[i-1,j-1]	= 2; //降りられる床は後で設定
				weaponMatrix[i-1,j-1]	= 0;
			}
		}

		// Marks x 2 to 7 on y 7, party 2's back starting row, as party 2's weapon cells.
		for (int i = 2; i <= 7; i ++) {
			weaponMatrix[i-1,6]	= 2;
		}

		// Only x and y 2 to 7 become standable, leaving the blocked outer ring.
		for (int j = 2; j <= 7; j ++) {
			for (int i = 2; i <= 7; i ++) {
				terrainMatrix[i-1,j-1]	= 1;
			}
		}

		// Party 1 fills y 2 and 3. Row y=2 gets ids x-1 (1 to 6), row y=3 gets 7 to 12, e.g. x=4,
		// y=3 gives 1*6+3 = 9.
		for (int j = 2; j <= 3; j ++) {
			for (int i = 2; i <= 7; i ++) {
				idMatrix[i-1,j-1] 		= (j-2)*6+i-1;
				partyMatrix[i-1,j-1] 	= 1;
			}
		}

		// Party 2 fills y 6 and 7 with the same id numbering, so each party has ids 1 to 12.
		for (int j = 6; j <= 7; j ++) {
			for (int i = 2; i <= 7; i ++) {
				idMatrix[i-1,j-1] 		= (j-6)*6+i-1;
				partyMatrix[i-1,j-1] 	= 2;
			}
		}

		for (int j = 1; j <= 2; j ++) {
			for (int i = 1; i <= 12; i ++) {
				expList[j-1,i-1]	= 0;
				lvList[j-1,i-1]		= 0;
				// Slot i maps to x = (i-1)%6+2. Slot 9 gives 8%6+2 = 4, matching id 9 placed at
				// x=4 above.
				posXList[j-1,i-1]	= (i-1)%6+1+1;
			}
		}

		for (int i = 1; i <= 12; i ++) {
			// CeilToInt(i/6) is 1 for slots 1 to 6 and 2 for 7 to 12. This puts party 1 on y 2 or
			// 3 and party 2 on y 6 or 7, e.g. slot 9 gives ceil(1.5) = 2, so y = 3.
			posYList[0,i-1]		= 1+Mathf.CeilToInt(i / 6.0f);
			posYList[1,i-1]		= 5+Mathf.CeilToInt(i / 6.0f);
		}

		roundStepCount 	= 0;

		attackCount[0]	=0;
		attackCount[1]	=0;
		fatalAttackCount[0]	=0;
		fatalAttackCount[1]	=0;

		deadParty 		= 0;

		// The first turn goes to party 1, with no piece selected.
		readyToUpdataCOPvP		= true;
		currentTurnPlayer 		= 1;
		currentPlayingState 	= PlayingState.none;

		choosedX		= 0;
		choosedY		= 0;

	}

	/// <summary>
	/// Empties all 16 position slots and the selection but leaves the cell matrices and counters
	/// untouched. A CheckGameOver after this reports deadParty = 1, since party 1 is tested first.
	/// </summary>
	public void ClearBoard()
	{
		for (int j = 1; j <= 2; j ++) {
			for (int i = 1; i <= 16; i ++) {
				posXList[j-1,i-1]	= 0;
				posYList[j-1,i-1]	= 0;
			}
		}

		choosedX		= 0;
		choosedY		= 0;

	}

	/// <summary>
	/// Both outputs are cleared first, so no stale highlight or candidate survives. Outside the
	/// choosed state, both stay empty. It expects choosedX and choosedY within 1 to 8.
	/// </summary>
	public void CheckCanMoveHere()
	{
		ClearCanMoveMatrix ();
		moveSolutionList.Clear ();

		if (currentPlayingState == PlayingState.choosed) {
			int lv = lvMatrix[choosedX-1,choosedY-1];

			if (lv == 0) {
				CheckKnight ();				
			}
			else if (lv == 1) {
				CheckBishop ();
			}
			else if (lv == 2) {	//砍刀は縦横
				CheckRook ();
			}
			else if (lv == 3) { //銃は角と飛車の足し算
				// Level 3 runs both scans, so its candidates hold the diagonal and straight moves
				// together.
				CheckBishop ();
				CheckRook ();
			}
		}
	}

	public void ClearCanMoveMatrix()
	{
		for (int j = 1; j <= 8; j ++) {
			for (int i = 1; i <= 8; i ++) {
				canMoveHere[i-1,j-1] = false;
			}
		}
	}

	/// <summary>
	/// Tries the eight L-shaped jumps. Each needs to be in bounds, standable and not holding one of
	/// the mover's own pieces, so empty and enemy cells both pass. Cells between start and target
	/// are not examined.
	/// </summary>
	void CheckKnight(int mode = 1)
	{
		if (choosedX + 2 <= 8 && choosedY - 1 >= 1
			&& CanStand (terrainMatrix [choosedX + 2 - 1, choosedY - 1 - 1])
			&& partyMatrix [choosedX + 2 - 1, choosedY - 1 - 1] != currentTurnPlayer) {
			canMoveHere[choosedX + 2 - 1, choosedY - 1 - 1] = true;
			AddMoveSolutionWithCalcProb (choosedX, choosedY, choosedX + 2, choosedY - 1);
		}

		if (choosedX + 1 <= 8 && choosedY - 2 >= 1
			&& CanStand (terrainMatrix [choosedX + 1 - 1, choosedY - 2 - 1])
			&& partyMatrix [choosedX + 1 - 1, choosedY - 2 - 1] != currentTurnPlayer) {
			canMoveHere[choosedX + 1 - 1, choosedY - 2 - 1] = true;
			AddMoveSolutionWithCalcProb (choosedX, choosedY, choosedX + 1, choosedY - 2);
		}

		if (choosedX - 1 >= 1 && choosedY - 2 >= 1
			&& CanStand (terrainMatrix [choosedX - 1 - 1, choosedY - 2 - 1])
			&& partyMatrix [choosedX - 1 - 1, choosedY - 2 - 1] != currentTurnPlayer) {
			canMoveHere[choosedX - 1 - 1, choosedY - 2 - 1] = true;
			AddMoveSolutionWithCalcProb (choosedX, choosedY, choosedX - 1, choosedY - 2);
		}

		if (choosedX - 2 >= 1 && choosedY - 1 >= 1
			&& CanStand (terrainMatrix [choosedX - 2 - 1, choosedY - 1 - 1])
			&& partyMatrix [choosedX - 2 - 1, choosedY - 1 - 1] != currentTurnPlayer) {
			canMoveHere[choosedX - 2 - 1, choosedY - 1 - 1] = true;
			AddMoveSolutionWithCalcProb (choosedX, choosedY, choosedX - 2, choosedY - 1);
		}

		if (choosedX - 2 >= 1 && choosedY + 1 <= 8
			&& CanStand (terrainMatrix [choosedX - 2 - 1, choosedY + 1 - 1])
			&& partyMatrix [choosedX - 2 - 1, choosedY + 1 - 1] != currentTurnPlayer) {
			canMoveHere[choosedX - 2 - 1, choosedY + 1 - 1] = true;
			AddMoveSolutionWithCalcProb (choosedX, choosedY, choosedX - 2, choosedY + 1);
		}

		if (choosedX - 1 >= 1 && choosedY + 2 <= 8
			&& CanStand (terrainMatrix [choosedX - 1 - 1, choosedY + 2 - 1])
			&& partyMatrix [choosedX - 1 - 1, choosedY + 2 - 1] != currentTurnPlayer) {
			canMoveHere[choosedX - 1 - 1, choosedY + 2 - 1] = true;
			AddMoveSolutionWithCalcProb (choosedX, choosedY, choosedX - 1, choosedY + 2);
		}

		if (choosedX + 1 <= 8 && choosedY + 2 <= 8
			&& CanStand (terrainMatrix [choosedX + 1 - 1, choosedY + 2 - 1])
			&& partyMatrix [choosedX + 1 - 1, choosedY + 2 - 1] != currentTurnPlayer) {
			canMoveHere[choosedX + 1 - 1, choosedY + 2 - 1] = true;
			AddMoveSolutionWithCalcProb (choosedX, choosedY, choosedX + 1, choosedY + 2);
		}

		if (choosedX + 2 <= 8 && choosedY + 1 <= 8
			&& CanStand (terrainMatrix [choosedX + 2 - 1, choosedY + 1 - 1])
			&& partyMatrix [choosedX + 2 - 1, choosedY + 1 - 1] != currentTurnPlayer) {
			canMoveHere[choosedX + 2 - 1, choosedY + 1 - 1] = true;
			AddMoveSolutionWithCalcProb (choosedX, choosedY, choosedX + 2, choosedY + 1);
		}
	}

	/// <summary>
	/// Walks four diagonal rays. Each ray adds empty cells, stops before an own piece or blocked
	/// terrain, and adds the first enemy cell before stopping. From (4,4) with (5,5) empty and an
	/// enemy at (6,6), the up-right ray adds (5,5) and (6,6) and ends.
	/// </summary>
	void CheckBishop(int mode = 1)
	{
		//右下
		int tempx	= choosedX;
		int tempy	= choosedY;
		tempx ++;
		tempy --;
		// The bounds test guards the array; in practice the blocked ring usually ends the ray
		// first.
		while (tempx <= 8 && tempy >= 1) {
			if (CanStand (terrainMatrix [tempx-1, tempy-1])) {
				if (partyMatrix [tempx-1, tempy-1] == currentTurnPlayer) { //混んでる時は終わり
					break;
				}
				else if (partyMatrix [tempx-1, tempy-1] == 3-currentTurnPlayer) { //敵がいる時はココまで判定
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx ++;
					tempy --;
					break;
				}
				else {
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx ++;
					tempy --;
				}
			}
			else {
				break;
			}
		}

		//左下
		tempx		= choosedX;
		tempy		= choosedY;
		tempx --;
		tempy --;
		while (tempx >= 1 && tempy >= 1) {
			if (CanStand (terrainMatrix [tempx-1, tempy-1])) {
				if (partyMatrix [tempx-1, tempy-1] == currentTurnPlayer) { //混んでる時は終わり
					break;
				}
				else if (partyMatrix [tempx-1, tempy-1] == 3-currentTurnPlayer) { //敵がいる時はココまで判定
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx --;
					tempy --;
					break;
				}
				else {
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx --;
					tempy --;
				}
			}
			else {
				break;
			}
		}

		//左上
		tempx		= choosedX;
		tempy		= choosedY;
		tempx --;
		tempy ++;
		while (tempx >= 1 && tempy <= 8) {
			if (CanStand (terrainMatrix [tempx-1, tempy-1])) {
				if (partyMatrix [tempx-1, tempy-1] == currentTurnPlayer) { //混んでる時は終わり
					break;
				}
				else if (partyMatrix [tempx-1, tempy-1] == 3-currentTurnPlayer) { //敵がいる時はココまで判定
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx --;
					tempy ++;
					break;
				}
				else {
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx --;
					tempy ++;
				}
			}
			else {
				break;
			}
		}

		//右上
		tempx		= choosedX;
		tempy		= choosedY;
		tempx ++;
		tempy ++;
		while (tempx <= 8 && tempy <= 8) {
			if (CanStand (terrainMatrix [tempx-1, tempy-1])) {
				if (partyMatrix [tempx-1, tempy-1] == currentTurnPlayer) { //混んでる時は終わり
					break;
				}
				else if (partyMatrix [tempx-1, tempy-1] == 3-currentTurnPlayer) { //敵がいる時はココまで判定
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx ++;
					tempy ++;
					break;
				}
				else {
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx ++;
					tempy ++;
				}
			}
			else {
				break;
			}
		}
	}

	/// <summary>
	/// Same ray rules as CheckBishop, along +x, -y, -x and +y in that order.
	/// </summary>
	void CheckRook(int mode = 1)
	{
		int tempx	= choosedX;
		int tempy	= choosedY;
		tempx ++;

		while (tempx <= 8) {
			if (CanStand (terrainMatrix [tempx-1, tempy-1])) {
				if (partyMatrix [tempx-1, tempy-1] == currentTurnPlayer) { //混んでる時は終わり
					break;
				}
				else if (partyMatrix [tempx-1, tempy-1] == 3-currentTurnPlayer) { //敵がいる時はココまで判定
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx ++;
					break;
				}
				else {
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx ++;
				}
			}
			else {
				break;
			}
		}

		tempx	= choosedX;
		tempy	= choosedY;
		tempy --;

		while (tempy >= 1) {
			if (CanStand (terrainMatrix [tempx-1, tempy-1])) {
				if (partyMatrix [tempx-1, tempy-1] == currentTurnPlayer) { //混んでる時は終わり
					break;
				}
				else if (partyMatrix [tempx-1, tempy-1] == 3-currentTurnPlayer) { //敵がいる時はココまで判定
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempy --;
					break;
				}
				else {
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempy --;
				}
			}
			else {
				break;
			}
		}

		tempx	= choosedX;
		tempy	= choosedY;
		tempx --;

		while (tempx >= 1) {
			if (CanStand (terrainMatrix [tempx-1, tempy-1])) {
				if (partyMatrix [tempx-1, tempy-1] == currentTurnPlayer) { //混んでる時は終わり
					break;
				}
				else if (partyMatrix [tempx-1, tempy-1] == 3-currentTurnPlayer) { //敵がいる時はココまで判定
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx --;
					break;
				}
				else {
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempx --;
				}
			}
			else {
				break;
			}
		}
		tempx	= choosedX;
		tempy	= choosedY;
		tempy ++;

		while (tempy <= 8) {
			if (CanStand (terrainMatrix [tempx-1, tempy-1])) {
				if (partyMatrix [tempx-1, tempy-1] == currentTurnPlayer) { //混んでる時は終わり
					break;
				}
				else if (partyMatrix [tempx-1, tempy-1] == 3-currentTurnPlayer) { //敵がいる時はココまで判定
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempy ++;
					break;
				}
				else {
					canMoveHere[tempx-1, tempy-1] = true;
					AddMoveSolutionWithCalcProb (choosedX, choosedY, tempx, tempy);
					tempy ++;
				}
			}
			else {
				break;
			}
		}
	}

	/// <summary>
	/// Acts only on party 1's turn: it counts a step and passes the turn without moving anything.
	/// Under LocalPVP the playing state is left as it was.
	/// </summary>
	public void GiveUpOneHand() //現在は平民原地不動のみ
	{
		if (currentTurnPlayer == 1) {
			roundStepCount ++;
			readyToUpdataCOPvP = true;
			currentTurnPlayer = 3 - currentTurnPlayer;
			if (GameStatus.currentGameType == GameType.LocalPVE) {
				currentPlayingState = PlayingState.AIThinking;
			}
			
			GameStatus.textBulletList.Add (new TextBullet ("平民原地不动", 
			                                               GameStatus.getBulletTextRect (6),
			                                               Color.black, 80.0f));
		}
	}

	/// <summary>
	/// Performs no legality check; choosedX/choosedY must hold the mover and targetX/targetY a cell
	/// found by the move checks. The victim's id and level are read before the target cell is
	/// overwritten.
	/// </summary>
	public void MoveChess()
	{
		ClearCanMoveMatrix ();

		int choosedId	= idMatrix[choosedX-1,choosedY-1];
		// Ids start at 1, so 0 here means the target was empty and this is not a capture.
		int eatenId		= idMatrix[targetX-1,targetY-1];
		int eatenLv		= lvMatrix[targetX-1,targetY-1];

		roundStepCount ++;

		// Only id, party, experience and level move; terrain and weaponMatrix belong to the cell.
		idMatrix[targetX-1,targetY-1] 		= idMatrix[choosedX-1,choosedY-1];
		partyMatrix[targetX-1,targetY-1] 	= partyMatrix[choosedX-1,choosedY-1];
		expMatrix[targetX-1,targetY-1] 		= expMatrix[choosedX-1,choosedY-1];
		lvMatrix[targetX-1,targetY-1] 		= lvMatrix[choosedX-1,choosedY-1];

		idMatrix[choosedX-1,choosedY-1] 	= 0;
		partyMatrix[choosedX-1,choosedY-1] 	= 0;
		expMatrix[choosedX-1,choosedY-1] 	= 0;
		lvMatrix[choosedX-1,choosedY-1] 	= 0;

		posXList[currentTurnPlayer-1,choosedId-1] = targetX;
		posYList[currentTurnPlayer-1,choosedId-1] = targetY;

		if (eatenId > 0) {
			// 2 - currentTurnPlayer is the opponent's list row: 1 when party 1 moves, 0 when party
			// 2 moves.
			expList[2-currentTurnPlayer,eatenId-1] 	= 0;
			lvList[2-currentTurnPlayer,eatenId-1] 	= 0;

			posXList[2-currentTurnPlayer,eatenId-1] = 0;
			posYList[2-currentTurnPlayer,eatenId-1] = 0;

			// The level has already been copied to the target, so the mover's weapon picks the
			// sentence, e.g. level 2 uses the machete line.
			string attackText = attackDesc[lvMatrix[targetX-1,targetY-1]]
				.Replace ("S", partyName[currentTurnPlayer-1])
				.Replace ("E", partyName[2-currentTurnPlayer]);

			// Level 0 to 3 maps to sounds 4 to 7.
			GameSound.Play (4 + lvMatrix[targetX-1,targetY-1]);
			
			GameStatus.textBulletList.Add (new TextBullet (attackText,
			                                               GameStatus.getBulletTextRect (attackText.Length),
			                                               Color.black, 80.0f));

			attackCount[currentTurnPlayer-1] ++;

			// Unarmed captures count in attackCount only.
			if (lvMatrix[targetX-1,targetY-1] > 0) {
				fatalAttackCount[currentTurnPlayer-1] ++;
			}

			// Capturing a stronger piece raises the mover to the captured level; equal or lower
			// keeps its own. A level 0 mover taking a level 2 piece becomes level 2.
			if (eatenLv > lvMatrix[targetX-1,targetY-1]) {
				RobWeaponFromEnemy (choosedId, eatenLv);
			}

			// Each party 2 piece orthogonally next to the captured cell gains one experience, but
			// only while its experience plus level stays below 3. The bounds tests keep the
			// neighbour index inside the array.
			if (currentTurnPlayer == 1) { //吃掉的是歹徒
				// [targetX, targetY-1] is the cell at x+1; the next three blocks check x-1, y+1
				// and y-1.
				if (targetX < 8 && partyMatrix [targetX  , targetY-1] == 2 
				    && expMatrix [targetX  , targetY-1] + lvMatrix [targetX  , targetY-1] < 3) {
					expList[2-currentTurnPlayer,idMatrix[targetX  , targetY-1]-1] ++; //算经验
					expMatrix [targetX  , targetY-1] ++;
					GameStatus.textBulletList.Add (new TextBullet ("歹徒怒火中烧", 
					                                               GameStatus.getBulletTextRect (6),
					                                               Color.black, 80.0f));
				}

				if (targetX > 1 && partyMatrix [targetX-2, targetY-1] == 2 
				    && expMatrix [targetX-2, targetY-1] + lvMatrix [targetX-2, targetY-1] < 3) {
					expList[2-currentTurnPlayer,idMatrix[targetX-2, targetY-1]-1] ++;
					expMatrix [targetX-2, targetY-1] ++;
					GameStatus.textBulletList.Add (new TextBullet ("歹徒怒火中烧", 
					                                               GameStatus.getBulletTextRect (6),
					                                               Color.black, 80.0f));
				}
				if (targetY < 8 && partyMatrix [targetX-1, targetY  ] == 2 
				    && expMatrix [targetX-1, targetY  ] + lvMatrix [targetX-1, targetY  ] < 3) {
					expList[2-currentTurnPlayer,idMatrix[targetX-1, targetY  ]-1] ++;
					expMatrix [targetX-1, targetY  ] ++;
					GameStatus.textBulletList.Add (new TextBullet ("歹徒怒火中烧", 
					                                               GameStatus.getBulletTextRect (6),
					                                               Color.black, 80.0f));
				}
				if (targetY > 1 && partyMatrix [targetX-1, targetY-2] == 2 
				    && expMatrix [targetX-1, targetY-2] + lvMatrix [targetX-1, targetY-2] < 3) {
					expList[2-currentTurnPlayer,idMatrix[targetX-1, targetY-2]-1] ++;
					expMatrix [targetX-1, targetY-2] ++;
					GameStatus.textBulletList.Add (new TextBullet ("歹徒怒火中烧", 
					                                               GameStatus.getBulletTextRect (6),
					                                               Color.black, 80.0f));
				}
			}
			else if (currentTurnPlayer == 2) { //吃掉的是平民
				// Uses lvList, which RobWeaponFromEnemy has already updated. A level 0 mover that
				// takes level 2 with no experience has 2+0 < 3 and reaches experience 1.
				if (lvList[currentTurnPlayer-1,choosedId-1] + expList[currentTurnPlayer-1,choosedId-1] < 3) {
					expList[currentTurnPlayer-1,choosedId-1] ++; //算经验
					expMatrix [targetX-1, targetY-1] ++;
					GameStatus.textBulletList.Add (new TextBullet ("歹徒怒火中烧", 
					                                               GameStatus.getBulletTextRect (6),
					                                               Color.black, 80.0f));
				}
				// Runs after the experience gain, so a capture onto a party 2 weapon cell can turn
				// that new experience into level at once.
				TakeOutWeaponFromBackup (choosedId);
			}
		}
		else {
			// A plain move can also land on a weapon cell and convert experience.
			TakeOutWeaponFromBackup (choosedId);
		}

		readyToUpdataCOPvP = true;
		// The turn flips only after all capture effects, because the helpers above index lists by
		// the mover's party.
		currentTurnPlayer = 3 - currentTurnPlayer;

		// LocalPVP returns to none for the next human. LocalPVE starts AI thinking when party 2 is
		// to move. Other game types leave the state unchanged.
		if (GameStatus.currentGameType == GameType.LocalPVP) {
			currentPlayingState = PlayingState.none;
		}
		else if (GameStatus.currentGameType == GameType.LocalPVE) {
			if (currentTurnPlayer == 2) {
				currentPlayingState = PlayingState.AIThinking;
			}
			else {
				currentPlayingState = PlayingState.none;
			}
		}
	}

	/// <summary>
	/// Writes the level to both the list and the target cell, where the mover already stands.
	/// </summary>
	void RobWeaponFromEnemy(int chessId, int tempLv)
	{
		lvList[currentTurnPlayer-1,chessId-1] = tempLv;
		lvMatrix[targetX-1,targetY-1] = tempLv;

		if (currentTurnPlayer == 1) { //如果平民抢走歹徒的武器
			GameStatus.textBulletList.Add (new TextBullet ("平民夺下了" + weaponName[tempLv], 
			                                               GameStatus.getBulletTextRect (8),
			                                               Color.black, 80.0f));
		}
		else { //如果歹徒抢走平民的武器
			GameStatus.textBulletList.Add (new TextBullet ("歹徒夺回了" + weaponName[tempLv], 
			                                               GameStatus.getBulletTextRect (8),
			                                               Color.black, 80.0f));
		}
	}

	/// <summary>
	/// When the mover stands on its own party's weapon cell with experience above 0, adds the
	/// experience to its level, caps at 3 and zeroes the experience. Level 1 with experience 3
	/// gives 4, capped to 3. ResetBoard marks only party 2 cells, so with that layout only party 2
	/// converts.
	/// </summary>
	void TakeOutWeaponFromBackup(int chessId)
	{
		if (weaponMatrix[targetX-1,targetY-1] == currentTurnPlayer && expList[currentTurnPlayer-1,chessId-1] > 0) {
			lvList[currentTurnPlayer-1,chessId-1] += expList[currentTurnPlayer-1,chessId-1];
			lvMatrix[targetX-1,targetY-1] += expList[currentTurnPlayer-1,chessId-1];

			if (lvList[currentTurnPlayer-1,chessId-1] > 3) {
				lvList[currentTurnPlayer-1,chessId-1] = 3;
			}
			if (lvMatrix[targetX-1,targetY-1] > 3) {
				lvMatrix[targetX-1,targetY-1] = 3;
			}

			expMatrix[targetX-1,targetY-1]			= 0;
			expList[currentTurnPlayer-1,chessId-1]	= 0;

			GameStatus.textBulletList.Add (new TextBullet ("歹徒从后备箱里取出了" + weaponName[lvList[currentTurnPlayer-1,chessId-1]],
			                                               GameStatus.getBulletTextRect (13),
			                                               Color.black, 80.0f));
		}
	}

	/// <summary>
	/// A party counts as alive if any of its first 12 slots has a nonzero position. Party 1 is
	/// tested first, so if both are empty, deadParty is 1.
	/// </summary>
	public void CheckGameOver()
	{
		bool[] posCheckFlag = new bool [2];

		posCheckFlag[0] = false;
		posCheckFlag[1] = false;

		for (int j = 1; j <= 2; j ++) {
			for (int i = 1; i <= 12; i ++) {
				if (posXList[j-1,i-1] > 0 && posYList[j-1,i-1] > 0) {
					posCheckFlag[j-1] = true;
					break;
				}
			}
		}

		if (!posCheckFlag [0]) { //平民死光了
			deadParty = 1;
		}
		else if (!posCheckFlag [1]) { //歹徒死光了
			deadParty = 2;
		}
		else {
			deadParty = 0;
		}

		// Called every time; JudgeEnding itself does nothing when deadParty is 0.
		JudgeEnding ();
	}

	/// <summary>
	/// Only terrain 2 blocks; every other value can be stood on.
	/// </summary>
	bool CanStand(int terrainId)
	{
		if (terrainId == 2) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Picks both party texts and an overall ending from which party died and the capture counters.
	/// Party 1's loss splits on party 2's armed captures, then party 1's. Party 2's loss splits on
	/// party 1's armed captures being 0, exactly 1, or more, then on party 2's. For example,
	/// deadParty 2 with fatal counts 1 and 0 and attackCount[1] = 2 gives ending 10.
	/// </summary>
	void JudgeEnding()
	{
		if (deadParty == 1) {
			endingStr[0] = "平民结局：\n被杀"; 
			if (fatalAttackCount[1] == 0) {
				if (fatalAttackCount[0] > 0) {
					endingStr[1] = "歹徒结局：\n过失杀人罪，\n5年有期徒刑"; 
					endingTotalStr = "总结局1：\n谦让的歹徒";
				}
				else if (attackCount[0] > 0) {
					endingStr[1] = "歹徒结局：\n过失杀人罪，\n5年有期徒刑"; 
					endingTotalStr = "总结局2：\n比赛事故1";
				}
				else {
					endingStr[1] = "歹徒结局：\n故意伤害致死罪，\n10年有期徒刑"; 
					endingTotalStr = "总结局3：\n沉默的沙袋1";
				}
			}
			else {
				if (fatalAttackCount[0] > 0) {
					endingStr[1] = "歹徒结局：\n故意杀人罪，\n死缓"; 
					endingTotalStr = "总结局4：\n自卫失败";
				}
				else {
					endingStr[1] = "歹徒结局：\n故意杀人罪，\n死刑"; 
					endingTotalStr = "总结局5：\n穷凶极恶";
				}
			}
		}
		else if (deadParty == 2) {
			endingStr[1] = "歹徒结局：\n被反杀"; 
			if (fatalAttackCount[0] == 0) {
				if (fatalAttackCount[1] > 0) {
					endingStr[0] = "平民结局：\n正当防卫"; 
					endingTotalStr = "总结局6：\n武林高仙";
				}
				else if (attackCount[1] > 0) {
					endingStr[0] = "平民结局：\n正当防卫"; 
					endingTotalStr = "总结局7：\n比赛事故2";
				}
				else {
					endingStr[0] = "平民结局：\n正当防卫"; 
					endingTotalStr = "总结局8：\n沉默的沙袋2";
				}
			}
			else if (fatalAttackCount[0] == 1) {
				if (fatalAttackCount[1] > 0) {
					endingStr[0] = "平民结局：\n正当防卫"; 
					endingTotalStr = "总结局9：\n标准正当防卫";
				}
				else if (attackCount[1] > 0) {
					endingStr[0] = "平民结局：\n过失杀人罪，\n3年有期徒刑"; 
					endingTotalStr = "总结局10：\n恐吓型歹徒";
				}
				else {
					endingStr[0] = "平民结局：\n过失杀人罪，\n7年有期徒刑"; 
					endingTotalStr = "总结局11：\n走错片场的COSER";
				}
			}
			else {
				if (fatalAttackCount[1] > 0) {
					endingStr[0] = "平民结局：\n很可能防卫过当"; 
					endingTotalStr = "总结局12：\n常见防卫过当";
				}
				else if (attackCount[1] > 0) {
					endingStr[0] = "平民结局：\n故意伤害致死罪，\n10年有期徒刑"; 
					endingTotalStr = "总结局13：\n吸铁石";
				}
				else {
					endingStr[0] = "平民结局：\n故意杀人罪，\n无期徒刑"; 
					endingTotalStr = "总结局14：\n武器店老板被杀事件";
				}
			}
		}
		// Only a decided game switches the scene.
		if (deadParty > 0) {
			GameStatus.currentSceneState = SceneState.gameover;
		}
	}

	/// <summary>
	/// Always scans party 2's list row while the move checks use currentTurnPlayer, so it relies on
	/// being called on party 2's turn, as the LocalPVE branches arrange. choosedX/choosedY are
	/// overwritten per piece, then set again from the chosen solution so MoveChess moves the right
	/// piece.
	/// </summary>
	public void AIThinking()
	{
		moveSolutionList.Clear ();

		for (int i = 1; i <= 12; i ++) {
			if (posXList [1, i - 1] > 0 && posYList [1, i - 1] > 0) {
				choosedX = posXList [1, i - 1];
				choosedY = posYList [1, i - 1];

				int lv = lvMatrix [choosedX - 1, choosedY - 1];

				if (lv == 0) {
					CheckKnight (1);				
				} else if (lv == 1) {
					CheckBishop (1);
				} else if (lv == 2) {	
					CheckRook (1);
				} else if (lv == 3) {
					CheckBishop (1);
					CheckRook (1);
				}
			}
		}

		// MoveSolutionComparer decides the order, and the last entry is the one played.
		moveSolutionList.Sort(new MoveSolutionComparer());

		if (moveSolutionList.Count > 1) {
			Debug.Log ("ms1=" + moveSolutionList [moveSolutionList.Count - 1].OutputStr);
			Debug.Log ("ms2=" + moveSolutionList [moveSolutionList.Count - 2].OutputStr);
		}

		// At least one candidate must exist. With an empty list the index is -1, and List<T>
		// throws ArgumentOutOfRangeException.
		choosedX		= moveSolutionList [moveSolutionList.Count - 1].choosedX;
		choosedY		= moveSolutionList [moveSolutionList.Count - 1].choosedY;
		targetX			= moveSolutionList [moveSolutionList.Count - 1].targetX;
		targetY			= moveSolutionList [moveSolutionList.Count - 1].targetY;

		// The canMoveHere flags left by the scan are cleared at the start of MoveChess.
		MoveChess ();
	}

	/// <summary>
	/// Scores a candidate in tiers with integer bases plus a random fraction up to 0.5. The
	/// fraction separates equal bases, while a one-point gap still outweighs it.
	/// </summary>
	void AddMoveSolutionWithCalcProb(int x1,int y1,int x2,int y2)
	{
		if (expMatrix [x1 - 1, y1 - 1] > 0 
			&& expMatrix [x1 - 1, y1 - 1] + lvMatrix [x1 - 1, y1 - 1] <= 3
			&& weaponMatrix [x2 - 1, y2 - 1] == currentTurnPlayer) {
			//1) 沒吃過武器　2) 有武器空間　3) 武器為我方
			moveSolutionList.Add (new MoveSolution (x1, y1, x2, y2
				, 10 + lvMatrix [x1 - 1, y1 - 1] + expMatrix [x1 - 1, y1 - 1] + lvMatrix [x2 - 1, y2 - 1]
				+ Random.Range (0.0f, 0.5f)));
		} else if (partyMatrix [x2 - 1, y2 - 1] == 3 - currentTurnPlayer) { //吃掉敵人
			// Capturing a level 3 enemy scores 5+3 = 8.
			moveSolutionList.Add (new MoveSolution (x1, y1, x2, y2
				, 5 + lvMatrix [x2 - 1, y2 - 1]
				+ Random.Range (0.0f, 0.5f)));
		} else if (expMatrix [x1 - 1, y1 - 1] > 0
		           && expMatrix [x1 - 1, y1 - 1] + lvMatrix [x1 - 1, y1 - 1] <= 3
		           && y2 > y1) { //没吃武器 x<=3 前進步
			// A move toward larger y scores by its destination row: experience 1 landing on y=7
			// gives 5+1 = 6.
			moveSolutionList.Add (new MoveSolution (x1, y1, x2, y2
				, (y2 - 2) + expMatrix [x1 - 1, y1 - 1]
				+ Random.Range (0.0f, 0.5f)));
		} else {
			// Every other move scores -5, below all the tiers above.
			moveSolutionList.Add (new MoveSolution (x1, y1, x2, y2
				, -5 + Random.Range (0.0f, 0.5f)));
		}
	}
}
