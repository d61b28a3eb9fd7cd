using UnityEngine;

/// <summary>
/// Pad ids. PLAYER_0 is the id a player has until Player.Init gives it a pad.
/// </summary>
public enum PadId
{
    PLAYER_0
}
