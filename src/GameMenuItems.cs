/*
 * The items of the pause and game-over menus. GUIScript indexes its texture and rect arrays by
 * these values.
 */
public enum GameMenuItems {
	RESUME,
	RESTART,
	EXIT,
	PLAY_AGAIN
}
