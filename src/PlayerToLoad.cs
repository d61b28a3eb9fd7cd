/*
 * Pairs a pad ID with a character ID. Both default to zero.
 */
using UnityEngine;

public struct PlayerToLoad
{
    public int m_PadID;
    public int m_CharID;
}
