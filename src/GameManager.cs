/*
 * Drives the match state: a countdown in RUN_COUNTING, a timed RUNNING phase, and GAME_OVER, where
 * pad 0's Start reloads the MAIN scene. Update pushes the countdown and the remaining time to
 * UIManager only when the displayed second changes. startGame also schedules PlatformManager's
 * first layout change for three seconds later.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public int mStartCount = 3;
	public float mGameDuration;
    private float mGameStartTime;
    private int mCurrentRemainingTime;

    public GAME_STATE mState;
    public GAME_STATE mPreviousState;

    public static GameManager sInstance;

    public int mCurrentCount;
	void Awake()
	{
	    mPreviousState = GAME_STATE.RUNNING;
	    sInstance = this;
	}

	
	void Start () {
	}
	
	void Update () {
		if (mState == GAME_STATE.RUN_COUNTING)
		{
            // setGameState sets both fields, so this branch fires only when mState reached
            // RUN_COUNTING by other means, such as the scene starting in it; Awake's RUNNING seed
            // makes that first frame count.
            if (mPreviousState != mState)
            {
                UIManager.sInstance.updateCountTimer("" + mStartCount,false);
                this.startGame();
                this.mPreviousState = this.mState;
                this.mCurrentCount = mStartCount;
                return;
            }
            // Example with mStartCount 3: 0.4 s in gives ceil(2.6)=3 and 2.1 s gives 1. Just past
            // 3 s, the ceiling of a small negative number gives 0, which switches the state to
            // RUNNING.
            int s = Mathf.CeilToInt(mStartCount - (Time.time - mGameStartTime));
			if (s != mCurrentCount)
            {
                if (s != 0)
                { 
				    UIManager.sInstance.updateCountTimer("" + s,false);
                }
                else
                {
                    UIManager.sInstance.updateCountTimer("CLIMB UP!",true);
                }
			}
            if (s == 0)
            {
                this.mGameStartTime = Time.time;
                this.mState = GAME_STATE.RUNNING;
                UIManager.sInstance.updateTimer((int)mGameDuration);
            }
            this.mCurrentCount = s;
            return;
		}


		if (mState == GAME_STATE.GAME_OVER)
		{
            if (Input.GetButton(InputHelper.GetButtonName(0, PadButton.START)))
            {
                // Statics survive the scene load, so the player, selector and menu lists are
                // cleared first.
                SelectorLocator.ClearStaticStuff();
                Player.ClearStaticStuff();
                ManagerMenu.ClearStaticStuff();
                Application.LoadLevel("MAIN");
            }
        }

		if (mState != GAME_STATE.RUNNING)
		{
			return;
		}
		
		int curRemainTime = Mathf.CeilToInt(mGameDuration - (Time.time - mGameStartTime));

		if (mState == GAME_STATE.RUNNING)
		{
            if (mCurrentRemainingTime != curRemainTime)
            {
                UIManager.sInstance.updateTimer(curRemainTime);
            }
            mCurrentRemainingTime = curRemainTime;
		}
 

		if (mState == GAME_STATE.RUNNING && curRemainTime == 0)
		{
			this.setGameState(GAME_STATE.GAME_OVER);
		}
	}

	public void startGame()
	{
		this.setGameState(GAME_STATE.RUN_COUNTING);
		PlatformManager.getInstance().ChangePosInTime(3.0f);
		mGameStartTime = Time.time;
	}

	public GAME_STATE getState()
	{
		return mState;
	}

	public void setGameState(GAME_STATE state)
	{
        this.mPreviousState = state;
		mState = state;
	}
}
