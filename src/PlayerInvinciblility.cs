/*
 * Timed invincibility: setInvincible turns it on and starts the blink, and update, called once per
 * frame, ends both after mDuration seconds. Call init first.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInvinciblility
{
	public float mDuration;
	
	private float mStartTime;
	private BlinkAll mBlink;
	
	public bool mIsActive;
	
	// Use this for initialization
	public void init (BlinkAll blink)
	{
		mBlink = blink;
		mBlink.enabled = false;
	}
	
	// Update is called once per frame
	public void update ()
	{
		if (mIsActive && mStartTime+mDuration < Time.time)
		{
			mIsActive = false;
			mBlink.enabled = false;
		}
	}
	
	public bool isInvincible()
	{
		return mIsActive;
	}
	
	public void setInvincible()
	{
		mIsActive = true;
		mStartTime = Time.time;
		mBlink.enabled = true;
	}
}
