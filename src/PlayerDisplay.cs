/*
 * Chooses which of five sprite objects (idle, run, start jump, jump, fall) is shown each frame
 * from the player's floor contact, vertical velocity and stick input. It also flips the visuals
 * through m_DirScaler and, while the trail is on, leaves fading frozen copies of the current
 * sprite behind. Init must run before Update, because Update reads m_Player.
 */
using UnityEngine;

public class PlayerDisplay : MonoBehaviour {

	private Player m_Player;
	public GameObject m_IdleDisplay;
	public GameObject m_RunDisplay;
	public GameObject m_StartJumpDisplay;
	public GameObject m_JumpDisplay;
	public GameObject m_FallDisplay;
	public Transform m_DirScaler;
	
	public GameObject m_CurDisplay;

	private float m_TrailTimeInterval = 0.05f;
	private float m_TimeStartJumpStay = 0.1f;
	private bool m_EnableTrail;
	private float m_CurTrailTimeInterval;
	private float m_CurTimeStartJumpStay = 0.1f;
	private float m_PreviousVelocityY;

	public GameObject m_RocketJumpSprite;


	/// <summary>
	/// Shows or hides the direction-scaler object together with everything under it.
	/// </summary>
	public void EnableDisplay(bool enable)
	{
		m_DirScaler.gameObject.SetActive(enable);
	}


	public void Init(Player player)
	{
		m_Player = player; 
		transform.SetParent(m_Player.transform);
		transform.localPosition= Vector3.zero;
		transform.localRotation = new Quaternion();

		// Arms the start-jump timer, so the first takeoff shows the start-jump pose.
		m_CurTimeStartJumpStay = m_TimeStartJumpStay;
	}

	public void SetTrailState(bool enable)
	{
		m_EnableTrail = enable;
		m_CurTrailTimeInterval = m_TrailTimeInterval;
	}

	// Update is called once per frame
	void Update () 
	{
		// Does nothing while the player is in the new menu and not yet initialised.
		if(m_Player.m_IsNewMenu && !m_Player.m_IsInit)
			return;

		bool isInDefaultAnim = false;

		// Positive x input mirrors the visuals with a scale of -1. Zero input keeps the last
		// facing.
		if (m_Player.mMovmentController.GetInputDir().x > 0)
		{
			m_DirScaler.localScale = new Vector3(-1, 1, 1);
		}
		else if (m_Player.mMovmentController.GetInputDir().x < 0)
		{
			m_DirScaler.localScale = new Vector3(1, 1, 1);				
		}
			
		// Counts as grounded only when touching and not overlapping the floor, with vertical speed
		// under 0.01. Landing re-arms the start-jump timer for the next takeoff.
		if(m_Player.mMovmentController.mTouchingFloor && !m_Player.mMovmentController.mOverlapFloor)
		{
			if (Mathf.Abs(m_Player.GetBody().velocity.y)< 0.01f)
			{
				m_CurTimeStartJumpStay = m_TimeStartJumpStay;
				// Runs only while no velocity override is active, so a player knocked back on the
				// ground shows idle.
				if(Mathf.Abs(m_Player.mMovmentController.GetInputDir().x)>0 && !m_Player.mVelocityOverrider.isActive())
				{
					m_StartJumpDisplay.SetActive(false);
					m_JumpDisplay.SetActive(false);
					m_FallDisplay.SetActive(false);
					m_IdleDisplay.SetActive(false);
					m_RunDisplay.SetActive(true);
					m_CurDisplay = m_RunDisplay;
					isInDefaultAnim = true;
				}
				else
				{
					m_StartJumpDisplay.SetActive(false);
					m_JumpDisplay.SetActive(false);
					m_FallDisplay.SetActive(false);
					m_IdleDisplay.SetActive(true);
					m_RunDisplay.SetActive(false);
					m_CurDisplay = m_IdleDisplay;
					isInDefaultAnim = true;
				}
			}
		}
		if(!m_Player.mMovmentController.mTouchingFloor)
		{
			if (m_Player.GetBody().velocity.y > 0)
			{
				// While rising, the start-jump pose lasts m_TimeStartJumpStay seconds (0.1, about
				// six frames at 60 fps), then the jump pose takes over.
				if(m_CurTimeStartJumpStay>0)
				{
					m_CurTimeStartJumpStay-=Time.deltaTime;
					m_StartJumpDisplay.SetActive(true);
					m_JumpDisplay.SetActive(false);
					m_CurDisplay = m_StartJumpDisplay;
				}
				else
				{
					m_StartJumpDisplay.SetActive(false);
					m_JumpDisplay.SetActive(true);
					m_CurDisplay = m_JumpDisplay;
				}
				m_FallDisplay.SetActive(false);
				m_IdleDisplay.SetActive(false);
				m_RunDisplay.SetActive(false);
				isInDefaultAnim = true;
			}
		}
		if (!m_Player.mMovmentController.mTouchingFloor)
		{
			// Zero vertical speed in the air also counts as falling.
			if (m_Player.GetBody().velocity.y <= 0)
			{
				m_StartJumpDisplay.SetActive(false);
				m_JumpDisplay.SetActive(false);
				m_FallDisplay.SetActive(true);
				m_IdleDisplay.SetActive(false);
				m_RunDisplay.SetActive(false);
				m_CurDisplay = m_FallDisplay;
				isInDefaultAnim = true;
			}
		}

		// Fallback for touching ground while still moving vertically or overlapping the floor:
		// shows idle.
		if (!isInDefaultAnim)
		{
			m_StartJumpDisplay.SetActive(false);
			m_JumpDisplay.SetActive(false);
			m_FallDisplay.SetActive(false);
			m_IdleDisplay.SetActive(true);
			m_RunDisplay.SetActive(false);
			m_CurDisplay = m_IdleDisplay;
		}

		m_PreviousVelocityY = m_Player.GetBody().velocity.y;

		if(m_EnableTrail)
		{
			// SetTrailState resets this countdown, so the first copy appears one interval (0.05 s)
			// after the trail is enabled.
			m_CurTrailTimeInterval -=Time.deltaTime;
			if(m_CurTrailTimeInterval<=0)
			{
				m_CurTrailTimeInterval = m_TrailTimeInterval;
				GameObject clone = Instantiate(m_CurDisplay, m_CurDisplay.transform.position, Quaternion.identity);
				// Each copy keeps the current facing. Disabling its Animator freezes it on the
				// copied frame, and FadeOut is added to it.
				clone.transform.localScale = m_DirScaler.transform.localScale;
				if(clone.GetComponent<Animator>())
					clone.GetComponent<Animator>().enabled = false;
				clone.AddComponent<FadeOut>();
			}
		}
	}
}
