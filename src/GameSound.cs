/// <summary>
/// Sound requests; SoundManager plays each flagged id once and applies volume changes.
/// </summary>
public class GameSound
{
	// 0-100; SoundManager turns it into 0-1.
	public static int volume = 100;
	public static bool[] isSoundStart = new bool[7];
	public static bool soundChanged = false;
	
	// Ids run 1-7; BoardStatus.MoveChess asks for 4-7, one per weapon level.
	public static void Play(int soundId)
	{
		isSoundStart[soundId - 1] = true;
	}
}
