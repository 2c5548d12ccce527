// The finished level's result for the level-end panel, set where the level ends; cleared once the panel has read it.
public static class GameData
{
	public static bool levelWon;

	public static void ClearLevelData ()
	{
		levelWon = false;
	}
}
