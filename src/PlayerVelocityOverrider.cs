/*
 * Takes over a player's body velocity for a set duration, as a gravity-driven launch or as a
 * rocket-jump impulse. Each override method sets the start velocity and the duration. While
 * active, update computes a vertical speed and passes it to the movement controller, and
 * fixedUpdate damps x toward zero and writes y. When time runs out it clears the stun, ends any
 * rocket jump and may make the player invincible. init must run first.
 */
using UnityEngine;


[System.Serializable]
public class PlayerVelocityOverrider 
{
	private Rigidbody2D mBody;
	private Vector3 mCurrentDir;

	private float mVelocityOverrideValue;
	
	private bool mOverrideMotion;
	private float mOverrideStartTime;
	private float mOverrideDuration;
	[SerializeField] private float mGravity;
	[SerializeField] private float mCurrentGravity;
	[SerializeField] private float mMaxGravity;
	private float mStunDuration;
	public bool mStuned;
	public bool mInvincibleAtEnd;

	public float mDamping = 0.4f;
	private bool m_IsRocketJump;
	private float m_MinSpeed;
	private float m_CurSpeed;
	private float m_DecreaseSpeed;

	private Player mAttachedPlayer;


	// Use this for initialization
	public void init (Rigidbody2D body, Player player)
	{
		mBody = body;
		mAttachedPlayer = player;
	}
	
	// Update is called once per frame
	public void update ()
	{
		if (mOverrideMotion)
		{
			// The end check comes before the gravity step, so the final frame still computes and
			// passes on a vertical speed.
			if (mOverrideStartTime+mOverrideDuration <= Time.time)
			{
				mOverrideMotion = false;
				mStuned = false;

				if(m_IsRocketJump)
				{
					m_IsRocketJump = false;
					mAttachedPlayer.EndRocketJump();
				}
				if (mInvincibleAtEnd)
				{
					mAttachedPlayer.setInvincible();
				}


			}
			
			mCurrentGravity = mBody.velocity.y;
			// With vy 10, gravity 30 and dt 0.02, vy becomes 9.4, and any fall beyond -mMaxGravity
			// is capped.
			mCurrentGravity += -mGravity * Time.deltaTime;
			if (-mCurrentGravity > mMaxGravity)
				mCurrentGravity = -mMaxGravity;
			
			mBody.GetComponent<Player>().mMovmentController.setCurrentVelocityY(mCurrentGravity);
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
			Vector3 velocity = mBody.velocity;
			// Scaling by deltaTime*60 makes mDamping the Lerp factor per 1/60 s.
			velocity.x = Mathf.Lerp(velocity.x, 0, mDamping*Time.deltaTime*60);

			if(!m_IsRocketJump)
				velocity.y  = mCurrentGravity;
			else
			{
				// Rocket jump: speed falls by DecreaseSpeed per second down to MinSpeed. At 20
				// with 10 per second and a minimum of 5, it is 10 after 1 s and stays at 5 from
				// 1.5 s on.
				m_CurSpeed-= m_DecreaseSpeed*Time.deltaTime;
				if(m_CurSpeed<m_MinSpeed)
					m_CurSpeed = m_MinSpeed;
				velocity.y = m_CurSpeed;
			}

			mBody.velocity = velocity;
		}
	}

	public void overrideVelocity(float velocity, float duration, Vector3 dir, float gravity, float maxGravity, float stunDuration, bool invincibleAtEnd, bool IsRocketJump = false)
	{
		mOverrideStartTime = Time.time;
		mOverrideDuration = duration;
		mOverrideMotion = true;
		mVelocityOverrideValue = velocity;
		mCurrentDir = dir;
		// The vertical part of dir * velocity seeds the gravity value, so the first physics step
		// keeps the full impulse.
		mCurrentGravity = dir.y * velocity;
		mGravity = gravity;
		mMaxGravity = maxGravity;
		mBody.velocity = dir * velocity;
		mStunDuration = stunDuration;
		mInvincibleAtEnd = invincibleAtEnd;
		m_IsRocketJump = IsRocketJump;
	}

	public void overrideVelocityWithImpulse(float velocity, float duration, Vector3 dir, float MinSpeed, float DecreaseSpeed, bool IsRocketJump = false)
	{
		mOverrideStartTime = Time.time;
		mOverrideDuration = duration;
		mOverrideMotion = true;
		mVelocityOverrideValue = velocity;
		mCurrentDir = dir;
		// With gravity and cap at zero, the update step pins any downward vertical speed to 0.
		mCurrentGravity = dir.normalized.y;
		mGravity = 0;
		mMaxGravity = 0;
		mBody.velocity = dir * velocity;
		m_IsRocketJump = IsRocketJump;
		m_MinSpeed = MinSpeed;
		m_CurSpeed = velocity;
		m_DecreaseSpeed = DecreaseSpeed;
	}
}
