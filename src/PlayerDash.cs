/*
 * Makes a dash take over a player's horizontal motion. overrideVelocity sets the starting speed,
 * and the fixed step eases it toward a target speed. update ends the dash once the speed is close
 * to that target or nearly stopped. Vertical speed is held at zero throughout.
 */
using UnityEngine;

[System.Serializable]
public class PlayerDash  {

    private Rigidbody2D mBody;
    private Vector3 mCurrentDir;

    private float mVelocityOverrideValue;
    private float mDestVelocity;
    private bool mOverrideMotion;
    private float mOverrideStartTime;
    private float mOverrideDuration;

    public float Damping = 0.4f;
    public float mCurrentDamping;
    public float mDampingStartAtPercent;

    public void init(Rigidbody2D body)
    {
        mBody = body;
    }

    public void update()
    {
        if (mOverrideMotion)
        {
            // Damping stays 0 until this fraction of the duration has passed, so the speed holds
            // at its start value. With duration 0.4 and percent 0.5, easing begins after 0.2 s.
            if (Time.time - mOverrideStartTime > mOverrideDuration * mDampingStartAtPercent)
            {
                mCurrentDamping = Damping;
            }
            // The dash ends within 0.1 of the target (squared 0.01), or when horizontal speed
            // falls below about 0.32 (squared 0.1).
            if ((mDestVelocity - mBody.velocity.x) * (mDestVelocity - mBody.velocity.x) <= 0.01f ||
                mBody.velocity.x * mBody.velocity.x < 0.1f)
            {
                mOverrideMotion = false;
            }
            mBody.GetComponent<Player>().mMovmentController.setCurrentVelocityY(0);

        }
    }

    public bool isActive()
    {
        return mOverrideMotion;
    }

    public void fixedUpdate()
    {
        if (mOverrideMotion)
        {
            var velocity = mBody.velocity;

            // Inside FixedUpdate, deltaTime is the fixed step. At 0.02 s with Damping 0.4, each
            // step closes 0.48 of the gap.
            velocity.x = Mathf.Lerp(velocity.x, mDestVelocity, mCurrentDamping * Time.deltaTime * 60);
            velocity.y = 0;
            mBody.velocity = velocity;
        }
    }

    public void overrideVelocity(float velocity, float destVelocity, float duration, Vector3 dir)
    {
        mOverrideStartTime = Time.time;
        mOverrideDuration = duration;
        // The target is multiplied by the direction's x, so it points the same way as the dash.
        mDestVelocity = destVelocity * dir.x;
        mOverrideMotion = true;
        mVelocityOverrideValue = velocity;
        mCurrentDir = dir;

        mBody.velocity = dir * velocity;
        mCurrentDamping = 0;
    }

    public void Stop(float VelocityMult = 1.0f)
    {
        mOverrideMotion = false;
        // Velocity is scaled, not zeroed; a value of 1.0 keeps it unchanged.
        mBody.velocity *= VelocityMult;
    }
}
