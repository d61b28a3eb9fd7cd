/*
 * Turns a player's pad input into a velocity for its Rigidbody2D. update builds mCurrentInputDir,
 * with x from the stick and y from body velocity plus gravity, jumps and dash. applyMotion then
 * runs the ground check and writes a damped x and that y to the body. Ground contact comes from
 * linecasts at mCasters against the "ground" layer, and the player is parented to the platform
 * hit. The speed bonus and inverted controls count down inside update. init must run before
 * everything else.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMovment
{
	/// <summary>
	/// The last velocity written to the body. GetMovingAmplitude reads it.
	/// </summary>
	public Vector3 mAppliedVelocity;

	/// <summary>
	/// x is stick input, but y is the vertical velocity to apply, not an input.
	/// </summary>
	public Vector2 mCurrentInputDir;
	private int mFacingXDir;

	private Player mAttachedPlayer;

	public float mDirChangeDamping;
	public float Velocity = 5;
	public float Damping = 0.8f;
	private float mCurrentDamping;
	
	public float mMaxYSpeed;
	
	public float mGravity;
	public float mStompMaxGravity;
	public float mStompGravity;
	public float mCurrentGravity;
	public float mCurrentMaxGravity;
	
	private Rigidbody2D mBody;

	public float mJumpVelodity;

	public float mCastLength = 0.1f;
	public bool mTouchingFloor;
	public bool mOverlapFloor;
	public Transform[] mCasters;

	//long jump
	private float mJumpStart;
	/// <summary>
	/// Height up to which holding A keeps the reduced long-jump gravity: the takeoff y plus
	/// mLongJumpDelta.
	/// </summary>
	private float mLongJumpHeight;
	public float mLongJumpGravityDivider = 1.5f;
	public bool mJumping;
	/// <summary>
	/// Time of the last A press, kept so a press shortly before a jump is possible still counts.
	/// </summary>
	public float mPressJumpTime;
	public bool mJumpStarted;
	public float mLongJumpDelta = 1;


	//double jump
	private int mDoubleJumpCount;
	private bool mHasDoubleJumped;

	//superJump
	private float mSupJumpStart;
	public float mSupJumpDuration = 1f;
	//stomp
	private bool mStomping;
	private bool mHaveStompedThenStop;
	/// <summary>
	/// Time of the last B press while airborne, set by bufferInput. update starts a dash if it is
	/// under 0.2 s old.
	/// </summary>
	public float mPressStompTime;
	private bool m_ControlsInverted;
	private float m_ControlInvertedTimeLeft;

	private bool m_BonusDoubleSpeedEnabled;
	private float m_BonusDoubleSpeedTimeLeft;
	private const float m_SpeedBonusMult = 1.5f;
	private const float m_SpeedBonusMultY = 1.3f;

	public float GetMovingAmplitude()
	{
		// Adds the absolute components, so opposite components do not cancel. For example,
		// (3, -3, 0) gives 6.
		return Mathf.Abs(mAppliedVelocity.x) + Mathf.Abs(mAppliedVelocity.y) + Mathf.Abs(mAppliedVelocity.z);
	}

	public static float DAMPING_ICE = 0.03f;

	public Vector2 GetInputDir()
	{
		return mCurrentInputDir;
	}

	/// <summary>
	/// Keeps the longer remaining time: with 2 s left, a call with 1 keeps 2 and a call with 3 sets
	/// 3. InvertControlsForTime works the same way.
	/// </summary>
	public void EnableSpeedBonus(float time)
	{
		m_BonusDoubleSpeedEnabled = true;
		if(m_BonusDoubleSpeedTimeLeft<time)
			m_BonusDoubleSpeedTimeLeft = time;
	}

	public void InvertControlsForTime(float time)
	{
		m_ControlsInverted = true;
		if(m_ControlInvertedTimeLeft<time)
			m_ControlInvertedTimeLeft = time;
	}

	//effects
	public ParticleSystem mEmitter;
	public void init(Player player, Rigidbody2D body, ParticleSystem emitter)
	{
		mAttachedPlayer = player;
		mBody = body;
		mCurrentDamping = Damping;
		mCurrentMaxGravity = mMaxYSpeed;
		mCurrentGravity = mGravity;
		// -10 keeps the super-jump window (start plus duration later than now) closed at start
		// unless the duration exceeds 10 s.
		mSupJumpStart = -10;
		mEmitter = emitter;
		if(mEmitter != null)
			mEmitter.enableEmission = false;
	}

	public bool GetStomping()
	{
		return mStomping;
	}

	public void enableSupJump()
	{
		mSupJumpStart = Time.time;
	}

	public void bufferInput()
	{
		if (!mTouchingFloor && !mStomping)
		{
			if (Input.GetButtonDown(InputHelper.GetButtonName(mAttachedPlayer.getPadId(), PadButton.B)))
				mPressStompTime = Time.time;
		}
	}


	/// <summary>
	/// Menu version: clears jump and dash state, restores normal gravity, zeroes horizontal input
	/// and only applies gravity with the fall-speed cap.
	/// </summary>
	public void updateInMenu()
	{
		mStomping = mJumping = mJumpStarted = false;
		mPressStompTime = mPressJumpTime = 0;
		mCurrentDamping = Damping;
		mCurrentGravity = mGravity;
		mCurrentMaxGravity = mMaxYSpeed;
		
		mCurrentInputDir.x = 0;
		mCurrentInputDir.y = mBody.velocity.y;
		if (!mTouchingFloor)
			mCurrentInputDir.y += -mCurrentGravity * Time.deltaTime;
		
		// Caps fall speed: with a maximum of 20, a y of -25 becomes -20.
		if (-mCurrentInputDir.y > mCurrentMaxGravity)
			mCurrentInputDir.y = -mCurrentMaxGravity;
	}

	public void update(bool forceZero)
	{
		// Both timers drop by the frame time, so they count seconds only if update runs once per
		// frame.
		if(m_ControlsInverted)
		{
			m_ControlInvertedTimeLeft -=Time.deltaTime;
			if(m_ControlInvertedTimeLeft<=0)
				m_ControlsInverted = false;
		}

		if(m_BonusDoubleSpeedEnabled)
		{
			m_BonusDoubleSpeedTimeLeft -=Time.deltaTime;
			if(m_BonusDoubleSpeedTimeLeft<=0)
				m_BonusDoubleSpeedEnabled = false;
		}

		if (!forceZero) 
		{
			mCurrentInputDir.y = mBody.velocity.y;


			//dash
			if(Time.time - mPressStompTime <= 0.2f)
			{
				SoundManager.getInstance().play(SOUND.DASH, mAttachedPlayer.getPadId()-1 );
				mHaveStompedThenStop = true;
				mAttachedPlayer.mDisplayController.SetTrailState(true);
				mStomping = true;
				mCurrentMaxGravity = mStompMaxGravity;
				mCurrentInputDir.y = -mStompMaxGravity;
				mCurrentGravity =mStompGravity;
				mJumping = false;
				mPressStompTime = 0;
			}
			

			if (mJumping && mCurrentInputDir.y > 0 && Input.GetButton(InputHelper.GetButtonName(mAttachedPlayer.getPadId(), PadButton.A))) 
			{
				
				// Holding A while rising, after 0.1 s and below mLongJumpHeight, divides gravity:
				// a gravity of 30 with a divider of 1.5 pulls at 20 per second.
				if (mBody.transform.position.y < mLongJumpHeight && Time.time-mJumpStart > 0.1f)
					mCurrentInputDir.y += -mCurrentGravity/mLongJumpGravityDivider * Time.deltaTime;
				else
				{
					if(!mTouchingFloor)
						mCurrentInputDir.y += -mCurrentGravity * Time.deltaTime;
					else
					{
						// On the floor with no jump started, y is held at 0 so a resting player
						// builds no speed.
						if(!mJumpStarted)
							mCurrentInputDir.y = 0;
					}
				}
			}
			else
			{
				if(!mTouchingFloor)
					mCurrentInputDir.y += -mCurrentGravity * Time.deltaTime;
				else if(!mJumpStarted)
					mCurrentInputDir.y = 0;
			}



			if (-mCurrentInputDir.y > mCurrentMaxGravity)
				mCurrentInputDir.y = -mCurrentMaxGravity;



			if(!mJumping && Input.GetButtonDown(InputHelper.GetButtonName(mAttachedPlayer.getPadId(), PadButton.A)))
				mPressJumpTime = Time.time;


			// A press counts for 0.05 s, so it still jumps if floor contact or the super-jump
			// window arrives within that time. Setting mSupJumpStart to 0 closes the window after
			// use.
			if (Time.time - mPressJumpTime <= 0.05f && !mJumping)
			{
				if ((mTouchingFloor && !mOverlapFloor) || (mSupJumpStart + mSupJumpDuration > Time.time))
				{
					mLongJumpHeight = (mBody.transform.position.y + mLongJumpDelta);
					if(m_BonusDoubleSpeedEnabled)
						mCurrentInputDir.y = mJumpVelodity*m_SpeedBonusMultY;
					else
						mCurrentInputDir.y = mJumpVelodity;
					mJumpStart = Time.time;
					mJumping = true;
					mJumpStarted = true;
					mSupJumpStart = 0;
					
				}
			}

			// Double jump: needs a started jump, none yet this airtime, 0.2 s since takeoff, and a
			// charge left. groundCheck clears mHasDoubleJumped on landing.
			if(mJumpStarted && !mHasDoubleJumped && Time.time - mJumpStart > 0.2f && mDoubleJumpCount>0 && Input.GetButtonDown(InputHelper.GetButtonName(mAttachedPlayer.getPadId(), PadButton.A)))
			{
				mDoubleJumpCount--;
				mHasDoubleJumped = true;
				mCurrentInputDir.y = mJumpVelodity;
			}


			if (Input.GetButtonUp(InputHelper.GetButtonName(mAttachedPlayer.getPadId(), PadButton.A)))
			{
				mJumpStart = 0;
				// Releasing A sets the long-jump height to the current y, so reduced gravity
				// cannot resume.
				mLongJumpHeight = mBody.position.y;
				mJumping = false;
			}
			
			mCurrentInputDir.x = Input.GetAxis(InputHelper.GetAxisName(mAttachedPlayer.getPadId(), PadAxis.LEFT_STICK_X)); 



			//invert axes
			if(m_ControlsInverted)
			{
				mCurrentInputDir.x = -mCurrentInputDir.x;
			}

			mFacingXDir = 1;
			if (mCurrentInputDir.x < 0)
				mFacingXDir = -1;

		} 
		else 
			mCurrentInputDir = Vector3.zero;

		if(mEmitter != null)
		{
			// Dust appears only on the ground, with nonzero stick x and horizontal speed above 5.
			if (mTouchingFloor && mCurrentInputDir.x*mCurrentInputDir.x > 0 && Mathf.Abs(mBody.velocity.x) > 5)
				mEmitter.enableEmission = true;
			else
				mEmitter.enableEmission = false;
		}
	}

	public void setCurrentVelocityY(float yVelocity)
	{
		mCurrentInputDir.y = yVelocity;
	}

	public void enableDoubleJump(int count)
	{
		mDoubleJumpCount = count;
	}

	/// <summary>
	/// Ends a stomp: turns off the trail, restores normal gravity and cap, and zeroes vertical
	/// speed.
	/// </summary>
	public void stopStomp()
	{
		mAttachedPlayer.mDisplayController.SetTrailState(false);
		mHaveStompedThenStop = true;
		mStomping = false;
		mCurrentMaxGravity = mMaxYSpeed;
		mCurrentGravity = mGravity;
		mCurrentInputDir.y = 0;
	}
	
	/// <summary>
	/// Cancels any jump and horizontal input and applies gravity with the fall cap.
	/// </summary>
	public void computeGravity()
	{
		mJumping = false;
		mJumpStarted = false;
		mCurrentInputDir.x = 0;
		
		mCurrentInputDir.y += -mCurrentGravity * Time.deltaTime;
		if (-mCurrentInputDir.y > mCurrentMaxGravity)
			mCurrentInputDir.y = -mCurrentMaxGravity;
	}

	public void groundCheck()
	{
		// Skipped for 0.05 s after takeoff, so rays still touching the ground do not cancel the
		// jump.
		if(Time.time - mJumpStart<0.05f)
			return;
		
		RaycastHit2D hit = new RaycastHit2D();

		mTouchingFloor = false;
		for (int i=0; i< mCasters.Length; i++)
		{
			// Casts a segment of length mCastLength along y from each caster.
			hit = Physics2D.Linecast(mCasters[i].position, mCasters[i].position + new Vector3(0, mCastLength, 0), 1 << LayerMask.NameToLayer("ground"));
			// The first ground hit lands the player, resetting stomp, double jump and gravity.
			// While mOverlapFloor is set, no landing happens and every caster is cast.
			if (!mTouchingFloor && hit.collider != null && !mOverlapFloor)
			{
				mHaveStompedThenStop = false;
				mTouchingFloor = true;
				mAttachedPlayer.mDisplayController.SetTrailState(false);
				mCurrentMaxGravity = mMaxYSpeed;
				mCurrentGravity =mGravity;
				mStomping = false;
				mHasDoubleJumped=false;
				mJumpStarted = false;
				break;
			}
		}
		
		// hit is the last cast made: the landing one after a break, otherwise the last caster's.
		// The player is parented to the hit collider at local y 0.64 so it rides the platform.
		if (hit.collider != null)
		{
			if(!mOverlapFloor)
			{
				mAttachedPlayer.transform.SetParent(hit.collider.transform);
				Vector3 pos = mAttachedPlayer.transform.localPosition;
				pos.y = 0.64f;
				mAttachedPlayer.transform.localPosition = pos;

			}
			StatusModifier s = hit.collider.GetComponent<StatusModifier>();
			if(s!=null && s.mCurrentStatus == STATUS.ICED)
				mCurrentDamping = DAMPING_ICE;
			else
				mCurrentDamping = Damping;

		}
		else
		{

			// No hit in the last cast detaches the player from any platform.
			mAttachedPlayer.transform.SetParent(null);

			mCurrentDamping = Damping;

		}
	}

	/// <summary>
	/// True as soon as any caster hits ground. It ignores mOverlapFloor and changes no landing
	/// state except clearing mTouchingFloor.
	/// </summary>
	public bool checkTouchingFloor()
	{
		mTouchingFloor = false;
		for (int i=0; i< mCasters.Length; i++)
		{
			RaycastHit2D hit = Physics2D.Linecast(mCasters[i].position, mCasters[i].position + new Vector3(0, mCastLength, 0), 1 << LayerMask.NameToLayer("ground"));
			if (hit.collider != null)
			{
				return true;
			}
		}
		return false;
	}

	public void applyMotionInMenu()
	{
		groundCheck();
		
		mAppliedVelocity = mBody.velocity;
		// The menu version always applies the 1.5 speed multiplier.
		mAppliedVelocity.x = Mathf.Lerp(mAppliedVelocity.x, Velocity*mCurrentInputDir.x*m_SpeedBonusMult, mCurrentDamping);
		mAppliedVelocity.y = mCurrentInputDir.y;
		mBody.velocity = mAppliedVelocity;
	}

	public void applyMotion()
	{
		groundCheck();

		mAppliedVelocity = mBody.velocity;
		if(!m_BonusDoubleSpeedEnabled)
			mAppliedVelocity.x = Mathf.Lerp(mAppliedVelocity.x, Velocity*mCurrentInputDir.x, mCurrentDamping);
		else
			mAppliedVelocity.x = Mathf.Lerp(mAppliedVelocity.x, Velocity*mCurrentInputDir.x*m_SpeedBonusMult, mCurrentDamping);
		mAppliedVelocity.y = mCurrentInputDir.y;
		mBody.velocity = mAppliedVelocity;
	}
}
