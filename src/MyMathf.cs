/*
 * Static helpers for a grid game: converting map cells to and from single characters, turning
 * among four numbered directions, finding the direction code between two grid points, and
 * comparisons and rounded arithmetic chosen by an integer code. None of the methods keep any
 * state.
 */
using UnityEngine;

public class MyMathf
{
	//下面的函数给input地图单元解码用
	public static int DecodeMapCell(int a)
	{
		// Maps the character codes '0'-'9' to 0-9, 'A'-'Z' to 10-35 and 'a'-'z' to 36-61. For
		// example, 'B' (66) becomes 11, and any other code becomes 0.
		if (a >= 48 && a <= 57)
		{
			a -= 48;
		}
		else if (a >= 65 && a <= 90)
		{
			a -= 55;
		}
		else if (a >= 97 && a <= 122)
		{
			a -= 61;
		}
		else
		{
			a = 0;
		}
		return a;
	}

	public static int EncodeMapCell(int n)
	{
		// Inverse of DecodeMapCell: 11 becomes 66 ('B'), and any value outside 0-61 becomes 48,
		// the code for '0'.
		if (n >= 0 && n <= 9)
		{
			n += 48;
		}
		else if (n >= 10 && n <= 35)
		{
			n += 55;
		}
		else if (n >= 36 && n <= 61)
		{
			n += 61;
		}
		else
		{
			n = 48;
		}
		return n;
	}

	public static int RightDirection(int currentDirection)
	{
		// Directions 1-4 turn in a cycle, so turning right from 4 wraps to 1 and turning left from
		// 1 wraps to 4.
		int tmp = currentDirection + 1;
		if (tmp > 4)
		{
			tmp = 1;
		}
		return tmp;
	}

	public static int LeftDirection(int currentDirection)
	{
		int tmp = currentDirection - 1;
		if (tmp < 1)
		{
			tmp = 4;
		}
		return tmp;
	}

	public static int BackDirection(int currentDirection)
	{
		// Pairs 1 with 3 and 2 with 4, and any other input returns 0.
		switch (currentDirection)
		{
		case 1:
			return 3;
		case 2:
			return 4;
		case 3:
			return 1;
		case 4:
			return 2;
		default:
			return 0;
		}
	}

	public static bool NumberCompare(int compareType, float a, float b)
	{
		// A compareType of 1 tests a > b, -1 tests a < b, and any other value always returns true.
		if (compareType == 1)
		{
			if (a > b)
				return true;
			else
				return false;
		}
		else if (compareType == -1)
		{
			if (a < b)
				return true;
			else
				return false;
		}
		else return true;
	}

	//两点位置之间的相对方向
	public static int DirectionFromP1ToP2(Vector2 p1, Vector2 p2)
	{
		// Coordinates are rounded first, so (1.4, 2) and (1, 2) count as the same point and return
		// 0.
		int x1 = Mathf.RoundToInt(p1.x);
		int y1 = Mathf.RoundToInt(p1.y);
		int x2 = Mathf.RoundToInt(p2.x);
		int y2 = Mathf.RoundToInt(p2.y);
		if (x1 == x2 && y1 == y2)
		{
			return 0;
		}
		// The codes match DCoef: 1 is +x, 2 is -y, 3 is -x, 4 is +y, and 5-8 are the diagonals.
		// For example, going from (1,1) to (3,4) raises both x and y, which gives 5.
		if (x2 == x1 && y2 != y1)
		{
			if (y2 > y1)
			{
				return 4;
			}
			else
			{
				return 2;
			}
		}
		if (x2 > x1 && y2 == y1)
		{
			return 1;
		}
		if (x2 > x1 && y2 > y1)
		{
			return 5;
		}
		if (x2 > x1 && y2 < y1)
		{
			return 6;
		}
		if (x2 < x1 && y2 == y1)
		{
			return 3;
		}
		if (x2 < x1 && y2 > y1)
		{
			return 8;
		}
		if (x2 < x1 && y2 < y1)
		{
			return 7;
		}
		return 0;
	}

	public static Vector2 DCoef(int direction)
	{
		// Gives the unit step for each direction code, and 0 or an unknown code gives a zero step.
		switch (direction)
		{
		case 1:
			return new Vector2(1f, 0f);
		case 2:
			return new Vector2(0f, -1f);
		case 3:
			return new Vector2(-1f, 0f);
		case 4:
			return new Vector2(0f, 1f);
		case 5:
			return new Vector2(1f, 1f);
		case 6:
			return new Vector2(1f, -1f);
		case 7:
			return new Vector2(-1f, -1f);
		case 8:
			return new Vector2(-1f, 1f);
		default:
			return new Vector2(0f, 0f);
		}
	}

	public static int DoCalc(float a, float b, int ope)
	{
		int result = 0;
		// An ope of 1-4 selects add, subtract, multiply or divide, and any other code leaves the
		// result at 0.
		switch (ope)
		{
		case 1:
			result = Mathf.RoundToInt(a + b);
			break;
		case 2:
			result = Mathf.RoundToInt(a - b);
			break;
		case 3:
			result = Mathf.RoundToInt(a * b);
			break;
		case 4:
			result = Mathf.RoundToInt(a / b);
			break;
		}
		return result;
	}
}
