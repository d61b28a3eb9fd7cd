/*
 * Holds the owner and the hit parameters (effect, direction, power, duration) that Player.Hit
 * reads when a player is struck.
 */
using UnityEngine;

public class OffensiveBox : MonoBehaviour {

    public Player m_Owner;
    public HitEffect m_Effect;
    public Vector3 m_Direction;
    public float m_Power;
    public float m_Duration;

    public void ApplyEffect(Player p)
    {
        
    }

    public virtual void Init(Player p)
    {
        m_Owner = p;
    }

}
