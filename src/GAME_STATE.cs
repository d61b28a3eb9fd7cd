using UnityEngine;

/// <summary>
/// Overall flow states, from menu through running to game over.
/// </summary>
public enum GAME_STATE
{
	MENU_START,
	SELECT_PLAYER,
	RUNNING,
	RUN_COUNTING, /*lance le comptage du run*/
	GAME_OVER
}
