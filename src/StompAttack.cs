/*
 * Implements a stomp hitbox. While its owner falls with stomping on, it hits the player behind any
 * StompTarget it touches. On a landed hit it applies m_SelfEffect to the owner, spawns tinted
 * particles, and waits out a 0.25 s recovery before it can hit again.
 */
using UnityEngine;

public class StompAttack : OffensiveBox
{
    public OffensiveBox m_SelfEffect;
    public GameObject m_StompParticles;

    float m_Recovery = 0.25f;
    /// <summary>
    /// Starting at the full recovery means no stomp can land in the first 0.25 s after spawn.
    /// </summary>
    float m_CurReco = 0.25f;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (m_CurReco <= 0 && col.GetComponent<StompTarget>())
        {
            // Hit is evaluated last, so it runs only when the owner is falling and stomping.
            if (m_Owner.GetBody().velocity.y < 0 && m_Owner.mMovmentController.GetStomping() && col.GetComponent<StompTarget>().m_Owner.Hit(this))
            {
                m_CurReco = m_Recovery;
                m_Owner.Hit(m_SelfEffect);

                GameObject go = Instantiate(m_StompParticles, transform.position, Quaternion.Euler(0, 0, 90));
                go.GetComponent<SpriteRenderer>().color = m_Owner.GetPlayerHitColor();
            }
        }
    }

    void Update()
    {
        if (m_CurReco > 0)
            m_CurReco -= Time.deltaTime;
    }
}
