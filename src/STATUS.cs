/*
 * Lists two statuses. NORMAL is zero and is the default value.
 */
using UnityEngine;

public enum STATUS
{
	NORMAL,
	ICED
}
