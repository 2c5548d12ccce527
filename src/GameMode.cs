// The chapter being played. The academy is written and read under six names across the screens
// (ChapterSelect ACADEMY, LevelSelect NONE, Pause MAIN, LevelDataManager CAREERMODE, BaseGarage BASIC,
// Store CONSTRUCTION), so they are one value.
public enum GameMode
{
	ACADEMY = 0, NONE = 0, MAIN = 0, CAREERMODE = 0, BASIC = 0, CONSTRUCTION = 0,
	NIGHT = 1, MISSIONS = 2, FREEDRIVE = 3
}
