/*
 * Lists eight pad axes, numbered from zero in declaration order.
 */
using UnityEngine;

public enum PadAxis
{
	LT,
	RT,
	DPPAD_X,
	DPAD_Y,
	LEFT_STICK_X,
	LEFT_STICK_Y,
	RIGHT_STICK_X,
	RIGHT_STICK_Y
}
