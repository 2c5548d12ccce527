// The finished level's result for the level-end panel; the same value GameOver and InterimScreen read.
public static class GameData
{
	public static bool levelWon {
		get { return RALVENIXGameConstants.Level_win_lose; }
		set { RALVENIXGameConstants.Level_win_lose = value; }
	}

	public static void ClearLevelData ()
	{
		levelWon = false;
	}
}
