// RALVENIXAdHelper compares gameMode with GameType.Normal: the normal game is the academy.
public static class GameType
{
	public const GameMode Normal = GameMode.ACADEMY;
}
