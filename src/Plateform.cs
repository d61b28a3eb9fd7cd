/*
 * Implements a moving platform that drives its child collider, its gear spin and its own position.
 * Each Update maps the platform's world y to a local y for the collider object, using separate
 * ranges above and below y = 0. When PlatformManager reports an upcoming change, the Rotate
 * children are enabled and spun up over 5 seconds. setDestination starts a lerp to a new position
 * lasting mLerpDuration seconds. On arrival, the gears spin down over 2 seconds and are disabled.
 */
using System.Collections;
using UnityEngine;

public class Plateform : MonoBehaviour
{
    /// <summary>
    /// Object whose local y is recomputed every frame from the platform's world y.
    /// </summary>
    public GameObject m_Collider2D;
    /// <summary>
    /// In each range, x and y are the low and high platform world y; the matching Col vector holds
    /// the collider's local y at those two ends.
    /// </summary>
    public Vector2 m_YExtremesUnderMid;
    public Vector2 m_YExtremesColUnderMid;
    public Vector2 m_YExtremesOverMid;
    public Vector2 m_YExtremesColOverMid;
    public float m_xMin;
    public float m_xMax;
    public bool m_AutoMove;
    bool m_IsGonnaStart;
    bool m_IsGonnaStopAnim;

    float m_Way = 1;
    public float m_Speed = 2;

    public Vector3 mDesPosition;
    public Vector3 mStartPosition;
    public float mLerpDuration;
    public float mLerpFactor;

    public Rotate[] mRotateScripts;
    public float m_MaxRotateWheels = 900;
    public bool mMoving;

    public ParticleSystem m_Particles;


    // Use this for initialization
    private void Start()
    {
        // Start and destination both sit at the current position with factor 1, so the platform
        // stays still until setDestination.
        mStartPosition = mDesPosition = transform.position;
        mLerpFactor = 1;

        mRotateScripts = GetComponentsInChildren<Rotate>();
        foreach (Rotate rot in mRotateScripts) { rot.enabled = false; }
    }

    private void Update()
    {
        // Y Pos Interpolation
        Vector3 p = m_Collider2D.transform.localPosition;
        float Dist = 0;
        float PositivePos = 0;
        // For example, an over-mid range (2, 6) with collider range (0, 1) and platform y 4 gives
        // ratio 0.5 and collider y 0.5. Mathf.Lerp clamps the ratio, so positions beyond a range
        // pin the collider to that end.
        if (transform.position.y > 0)
        {
            Dist = (m_YExtremesOverMid.y - m_YExtremesOverMid.x);
            PositivePos = transform.position.y - m_YExtremesOverMid.x;
            float Ratio = PositivePos / Dist;
            p.y = Mathf.Lerp(m_YExtremesColOverMid.x, m_YExtremesColOverMid.y, Ratio);
        }
        else
        {
            Dist = (m_YExtremesUnderMid.y - m_YExtremesUnderMid.x);
            PositivePos = transform.position.y - m_YExtremesUnderMid.x;
            float Ratio = PositivePos / Dist;
            p.y = Mathf.Lerp(m_YExtremesColUnderMid.x, m_YExtremesColUnderMid.y, Ratio);
        }

        m_Collider2D.transform.localPosition = p;

        // Runs every frame while a change is coming. Disabled Rotates are enabled at zero speed so
        // the spin-up starts from rest.
        if (PlatformManager.getInstance().changeIsComming())
        {
            foreach (Rotate rot in mRotateScripts)
            {
                if (rot.enabled == false)
                {
                    rot.enabled = true;
                    rot.m_Speed = new Vector3(0, 0, 0);
                }
                // StartCoroutine runs PignonSpin up to its first yield at once, which sets
                // m_IsGonnaStart. Later loop passes and frames therefore skip starting another
                // spin-up until it ends.
                if (!m_IsGonnaStart)
                {
                    StartCoroutine(PignonSpin());
                }
            }
        }

        movePlatform();
    }

    IEnumerator PignonSpin()
    {
        m_IsGonnaStart = true;

        float _TimeUp = 5;
        float _CurTimeUp = 0;
        float _Ratio = 0;

        while (_CurTimeUp < _TimeUp)
        {
            // The ratio is taken before adding frame time, so speed climbs from 0. At 2.5 s of 5
            // it is 450 with the default 900. Particles start once the ratio reaches 0.85, about
            // 4.25 s in.
            _Ratio = (_CurTimeUp / _TimeUp);
            _CurTimeUp += Time.deltaTime;

            foreach (Rotate rot in mRotateScripts)
            {
                rot.m_Speed = new Vector3(0, 0, _Ratio * m_MaxRotateWheels);
                if (m_Particles != null && m_Particles.isPlaying == false && _Ratio >= 0.85f)
                {
                    m_Particles.Play();
                }
            }

            yield return new WaitForEndOfFrame();
        }

        m_IsGonnaStart = false;
        yield break;
    }

    IEnumerator PignonStopSpin()
    {
        m_IsGonnaStopAnim = true;
        float _TimeUp = 2;
        float _CurTimeUp = 0;
        float _Ratio = 0;

        while (_CurTimeUp < _TimeUp)
        {
            _Ratio = (_CurTimeUp / _TimeUp);
            _CurTimeUp += Time.deltaTime;

            foreach (Rotate rot in mRotateScripts)
            {
                // Speed falls linearly from the maximum to near 0. Particles stop once the ratio
                // reaches 0.2, about 0.4 s in.
                rot.m_Speed = new Vector3(0, 0, m_MaxRotateWheels - (_Ratio * m_MaxRotateWheels));

                if (m_Particles != null && m_Particles.isPlaying == true && _Ratio >= 0.2f)
                {
                    m_Particles.Stop();
                }
            }

            yield return new WaitForEndOfFrame();
        }

        // Disabled Rotates stop turning at their current angle until the next change re-enables
        // them.
        foreach (Rotate rot in mRotateScripts)
        {
            rot.enabled = false;
        }

        m_IsGonnaStopAnim = false;
        yield break;
    }

    /// <summary>
    /// Restarts the lerp from where the platform is now. movePlatform then does the move and
    /// triggers the spin-down on arrival.
    /// </summary>
    public void setDestination(Transform tr)
    {
        mDesPosition = tr.position;
        mStartPosition = transform.position;
        mLerpFactor = 0;
        mMoving = true;
    }

    void movePlatform()
    {
        // The factor grows by deltaTime / mLerpDuration, so a duration of 2 reaches 1 after 2
        // seconds. A zero duration makes the step infinite and lands the platform on the next
        // frame.
        mLerpFactor += 1 * Time.deltaTime / mLerpDuration;
        if (mLerpFactor > 1)
        {
            mLerpFactor = 1;

            // Spin-down starts only on the frame a move finishes. mMoving is then cleared, so
            // later frames at factor 1 skip it.
            if (mMoving && m_IsGonnaStopAnim == false)
            {
                StartCoroutine(PignonStopSpin());
            }
            mMoving = false;
        }

        transform.position = Vector3.Lerp(mStartPosition, mDesPosition, mLerpFactor);
    }
}
