/*
 * Lists fourteen sounds, numbered from zero in declaration order.
 */
using UnityEngine;

public enum SOUND
{
	PLUS_UN,
	DASH,
	FIRST_START,
	FREEZE,
	FREEZE_OUT,
	INVISIBILITY,
	MENU_DENY,
	MENU_MOVE,
	MENU_VALIDATE,
	PUNCH,
	POWER_UP,
	BOLT,
	MOINS_UN,
	HYPER_JUMP,
    
}
