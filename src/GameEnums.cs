/// <summary>
/// Named states and options shared across the game: match mode, turn phase, scene, cell terrain and
/// display language.
/// </summary>
public enum GameType
{
	none = 0,
	LocalPVP = 1,
	LocalPVE = 2,
}

public enum PlayingState
{
	none = 0,
	choosed = 1,
	AIThinking = 2,
	askForDraw = 3,
}

public enum SceneState
{
	loading = 0,
	title = 1,
	playing = 2,
	gameover = 3,
	help = 4,
}

public enum TerrainType
{
	normal = 0,
	blank = 1,
}

public enum languageType
{
	chinese = 0,
	english = 1,
}
