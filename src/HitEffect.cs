/*
 * Lists four hit effects, numbered from zero in declaration order.
 */
using UnityEngine;

public enum HitEffect
{
	BUMP,
	STUN,
	GO_THRU_FLOOR_biatch,
	SELF_BUMP

}
