/*
 * Implements a punch hitbox that attaches to its owner player. Init parents the box to the owner,
 * hides the owner's display, sets power, BUMP effect and duration, and mirrors the box to the
 * owner's facing. On trigger contact it hits other players, spawns a tinted hit effect and stops
 * the owner's dash. OnDestroy shows the owner's display again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtkPunch : OffensiveBox
{
    /// <summary>
    /// Players this box has already struck. A player is added only when Hit returns true, so a
    /// rejected hit can still land on a later trigger entry, but a landed one never repeats.
    /// </summary>
    private List<Player> m_PlayerCollided = new List<Player>();

    public ParticleSystem m_ParticleSystemHIT;
    public GameObject m_HitFX;
    public Transform m_HitFXPos;

    public float m_DelayAfterCast = 0.2f;

    void OnTriggerEnter2D(Collider2D col)
    {
        Player p = col.GetComponent<Player>();
        if (p != null && p != m_Owner && !m_PlayerCollided.Contains(p)) // PLAYER
        {
            if (p.Hit(this) == true)
            {
                m_PlayerCollided.Add(p);

                GameObject FxGo = Instantiate(m_HitFX);
                FxGo.transform.position = m_HitFXPos.transform.position;
                FxGo.transform.localScale = transform.localScale;
                FxGo.GetComponent<SpriteRenderer>().color = m_Owner.GetPlayerHitColor();

                //Cut the attack to alloat a knock back
                m_Owner.mDash.Stop(0);
                // The dash is stopped and enableSupJump is called only when a hit lands, not on
                // every contact.
                m_Owner.mMovmentController.enableSupJump();
            }
        }
    }

    override public void Init(Player p)
    {
        base.Init(p);
        m_Owner = p;
        transform.SetParent(p.transform);
        transform.localPosition = transform.position;
        transform.localRotation = new Quaternion();

        m_Owner.mDisplayController.EnableDisplay(false);

        m_Power = 60.0f;
        m_Effect = HitEffect.BUMP;
        // This value is temporary; it is replaced once the scale has been copied from the owner's
        // direction scaler.
        m_Direction = transform.localScale;
        m_Duration = 0.1f;

        // Copying the direction scaler's scale mirrors the box with the player's facing. The
        // direction then points opposite that x sign, so scale x 1 gives direction (-1, 0, 0).
        transform.localScale = m_Owner.mDisplayController.m_DirScaler.transform.localScale;

        // change depending on the direction
        m_Direction = new Vector3(-transform.localScale.x, 0, 0);
    }

    /// <summary>
    /// Undoes the EnableDisplay(false) from Init, which needs m_Owner to have been set there.
    /// </summary>
    void OnDestroy()
    {
        m_Owner.mDisplayController.EnableDisplay(true);
    }
}
