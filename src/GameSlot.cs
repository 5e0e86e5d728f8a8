/// <summary>
/// Choices kept for the player; UnitDisplayManager takes prefab slots (theme-1)*4 .. +3.
/// </summary>
public class GameSlot
{
	public static int currentChessThemeId = 1;
}
