/*
 * The items of the pause and game-over menus. GUIScript indexes its texture and rect arrays by
 * these values, so the order is that of the arrays filled in GUIScript.Start.
 */
public enum GameMenuItems {
	RESUME,
	RESTART,
	EXIT,
	PLAY_AGAIN
}
