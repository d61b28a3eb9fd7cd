/*
 * Marks a collider as stompable and names the player that StompAttack hits through it.
 */
using UnityEngine;

public class StompTarget : MonoBehaviour
{
    public Player m_Owner;
}
