/*
 * Lists eight bonus kinds, numbered from zero in declaration order.
 */
using UnityEngine;

public enum BonusType
{
	DOUBLE_JUMP,
	FROZEN_PLATEFORM,
	STUN_ALL,
	ICE_BOMB,
	SPEED_UP,
	ROCKET_UP,
	INVERT_OPPONENT_CONTROLS,
	HIDE_OTHERS,
}
