using System.Collections.Generic;

/// <summary>
/// One candidate move for the computer, with its score.
/// </summary>
public class MoveSolution
{
	public int choosedX;
	public int choosedY;
	public int targetX;
	public int targetY;
	public float prob;
	
	public MoveSolution(int x1, int y1, int x2, int y2, float prob1)
	{
		choosedX = x1;
		choosedY = y1;
		targetX = x2;
		targetY = y2;
		prob = prob1;
	}
	
	public string OutputStr
	{
		get
		{
			return "(" + choosedX + "," + choosedY + ")->(" + targetX + "," + targetY + ") prob=" + prob;
		}
	}
}

/// <summary>
/// Sorts by score ascending, so AIThinking plays the last entry.
/// </summary>
public class MoveSolutionComparer : IComparer<MoveSolution>
{
	public int Compare(MoveSolution a, MoveSolution b)
	{
		return a.prob.CompareTo(b.prob);
	}
}
