// The screen the player is on, kept in RALVENIXGameConstants.gameState.
public enum GameStates { INTRO, CHAPTER_SELECT, LEVEL_SELECT, GARAGE, STORE, GAME_PLAY, GAME_PAUSE, GAME_WIN, GAME_LOSE }
