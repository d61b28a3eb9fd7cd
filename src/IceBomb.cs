/*
 * A thrown projectile that wraps vertically between the score manager's lower and upper limits.
 * When it touches a player-tagged object it destroys itself and freezes that player. SetOwner and
 * a short safety timer keep the bomb from freezing its thrower right after launch, and setVelocity
 * gives the initial throw.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CircleCollider2D))]
public class IceBomb : MonoBehaviour
{
    List<Collider2D> mDetectedObjs;
    public float mFreezeDuration;
    public float mLifeDuration;

    private float mlifeStart;

    private Blink mBlink;

    public Player m_Owner;

    /// <summary>
    /// Counts down from 0.1 s in Update; while it is positive, contact with m_Owner is ignored.
    /// </summary>
    private float m_SafetyTimer = 0.1f;

    void Start()
    {
        mDetectedObjs = new List<Collider2D>();
        mlifeStart = Time.time;
        mBlink = GetComponent<Blink>();
        mBlink.enabled = false;
    }

    public void SetOwner(Player Owner)
    {
        m_Owner = Owner;
    }

    void Update()
    {
        m_SafetyTimer -= Time.deltaTime;

        // The 0.5 offset places the bomb just inside the opposite limit, so the next frame does
        // not wrap it straight back.
        if (transform.position.y < ManagerScore.getInstance().mLimitDown.position.y) {
            var newpos = transform.position;
            newpos.y = ManagerScore.getInstance().mLimitUp.position.y - 0.5f;
            transform.position = newpos;
        } else if (transform.position.y > ManagerScore.getInstance().mLimitUp.position.y)
        {
            var newpos = transform.position;
            newpos.y = ManagerScore.getInstance().mLimitDown.position.y + 0.5f;
            transform.position = newpos;
        }
    }

    public void setVelocity(Vector3 velocity)
    {
        var body = GetComponent<Rigidbody2D>();
        if (body != null)
        {
            // Applied as an impulse, so the resulting change in speed is the vector divided by the
            // body's mass.
            body.AddForce(velocity, ForceMode2D.Impulse);
        }
    }

    private void explode()
    {
        foreach (var t in mDetectedObjs)
        {
            var P = t.GetComponent<Player>();
            if (P != null)
            {
                if (P == m_Owner)
                {
                    if (m_SafetyTimer > 0)
                        continue;
                }
            }

            var mod = t.GetComponent<StatusModifier>();
            if (mod != null)
            {
                mod.setStatus(STATUS.ICED, mFreezeDuration);
            }
        }
        Destroy(gameObject);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && other.GetComponent<Player>() != null)
        {
            var P = other.GetComponent<Player>();
            if (P == m_Owner)
            {
                if (m_SafetyTimer > 0)
                    return;
            }
            // Destroy inside explode is deferred to the end of the frame, so the freeze below
            // still reaches the touched player.
            explode();

            var mod = other.GetComponent<StatusModifier>();
            if (mod != null)
            {
                mod.setStatus(STATUS.ICED, mFreezeDuration);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // This shares its logic with Stay. Through Stay, an owner still touching the bomb when the
        // safety timer runs out is frozen on a later physics step.
        if (other.CompareTag("Player") && other.GetComponent<Player>() != null)
        {
            var P = other.GetComponent<Player>();
            if (P == m_Owner)
            {
                if (m_SafetyTimer > 0)
                    return;
            }
            explode();

            var mod = other.GetComponent<StatusModifier>();
            if (mod != null)
            {
                mod.setStatus(STATUS.ICED, mFreezeDuration);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
    }
}
