/*
 * Drives one player character. Update reads pad input and chooses, in priority order, a velocity
 * override, the iced fall, a dash, or normal movement with collectible use and attacks.
 * FixedUpdate applies physics for the same priority. Start initialises the helper components and
 * hands them the shared Rigidbody2D. Each instance registers in a static list on Awake, which is
 * searched by character or pad id. Hit, HitByLightning and the collectible effects let other
 * objects and players act on this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]
public class Player : MonoBehaviour
{
    public int m_NewMenuCharId;
    /// <summary>
    /// When true, Start loads the model from m_NewMenuCharId, and Update stays idle until Init has
    /// run.
    /// </summary>
    public bool m_IsNewMenu = true;

    public bool m_IsInit;

    public bool m_HitByLighting;

    public Vector2 m_BasicCollisionBoxSize;
    public Vector2 m_BasicCollisionBoxPos;

    public Vector2 m_JumpingCollisionBoxSize;
    public Vector2 m_JumpingCollisionBoxPos;

    public Transform m_BasicRaycastPos;
    public Transform m_JumpingRaycastPos;

    public Transform m_BasicFloorTriggerBoxPos;
    public Transform m_JumpingFloorTriggerBoxPos;

    public Transform m_RaycastContainer;
    public Transform m_FloorTriggers;

    /// <summary>
    /// Hits are ignored until m_CurReco counts down from this value, and it only counts down while
    /// the game is running.
    /// </summary>
    private float m_RecoveryTime = 0.3f;
    private float m_CurReco = 0.3f;

    [SerializeField]
    int mPadId;
    public PlayerMovment mMovmentController;
    public PlayerVelocityOverrider mVelocityOverrider;
    public PlayerDash mDash;
    public PlayerDisplay mDisplayController;
    public PlayerAtkManager m_AtkManager;
    public PlayerInvinciblility mInvincibility;
    public PlayerVisibility mPlayerSpriteVisibility;
    public CollectibleBONUS m_CurrentCollectible;
    public StatusModifier mStatusModifier;
    public GameObject mStunedSprite;
    /// <summary>
    /// Holds ICED while frozen and keeps that value until the first frame after thawing.
    /// </summary>
    public STATUS mPreviousStatus;

    public bool m_IsNotInGame;

    /// <summary>
    /// Shared by all players. Entries are added in Awake and only removed by ClearStaticStuff, so
    /// deactivated players stay listed.
    /// </summary>
    public static List<Player> m_PlayersList = new List<Player>();
    public static void ClearStaticStuff()
    {
        m_PlayersList.Clear();
    }

    public void DestroyFromGame()
    {
        // The object is deactivated rather than destroyed, so the player stays in m_PlayersList
        // with m_IsNotInGame set.
        gameObject.SetActive(false);
        m_IsNotInGame = true;
    }

    void Awake()
    {
        m_PlayersList.Add(this);
    }

    public static Player GetPlayer(int CharID)
    {
        // Returns the first match in registration order, or null when no player has this id.
        foreach (var t in m_PlayersList)
        {
            if (t.m_CharID == CharID)
                return t;
        }
        return null;
    }

    public static Player GetPlayerByPad(int PadID)
    {
        foreach (var t in m_PlayersList)
        {
            if (t.mPadId == PadID)
                return t;
        }
        return null;
    }

    public int m_CharID;
    public float m_StunDuration;

    public Color GetPlayerHitColor()
    {
        // m_HitColor needs an entry for every character id in use.
        return m_HitColor[m_CharID];
    }

    public void EndRocketJump()
    {
        mDisplayController.EnableDisplay(true);
    }

    private void ApplyRocketBoost()
    {
        // Applies a fixed upward override and hides the normal display. The spawned rocket sprite,
        // parented at the player's origin, carries the visuals until EndRocketJump shows the
        // display again.
        mVelocityOverrider.overrideVelocityWithImpulse(80.0f, 0.6f, new Vector3(0, 1, 0), 5.0f, 100.0f, true);
        mDisplayController.EnableDisplay(false);

        var rocketJumpSprite = Instantiate(mDisplayController.m_RocketJumpSprite);
        rocketJumpSprite.transform.SetParent(transform);
        rocketJumpSprite.transform.localPosition = new Vector3();
        var atkr = rocketJumpSprite.GetComponent<AtkRocketJump>();
        atkr.Init(this);
    }

    private Rigidbody2D mBody;

	public Color[] m_HitColor;

    public void SwitchToJumpingCollisions(bool jumping)
    {
        if (jumping)
        {
            // worldPositionStays is false, so the raycasts and floor triggers move with the new
            // anchor and keep their local offsets.
            m_RaycastContainer.SetParent(m_JumpingRaycastPos, false);
            m_FloorTriggers.SetParent(m_JumpingFloorTriggerBoxPos, false);
            GetComponent<BoxCollider2D>().size = m_JumpingCollisionBoxSize;
            GetComponent<BoxCollider2D>().offset = m_JumpingCollisionBoxPos;
        }
        else
        {
            m_RaycastContainer.SetParent(m_BasicRaycastPos, false);
            m_FloorTriggers.SetParent(m_BasicFloorTriggerBoxPos, false);
            GetComponent<BoxCollider2D>().size = m_BasicCollisionBoxSize;
            GetComponent<BoxCollider2D>().offset = m_BasicCollisionBoxPos;
        }
    }

    public void InvertControlsForTime(float time)
    {
        mMovmentController.InvertControlsForTime(time);
    }

    public bool SetCollectibleBonus(CollectibleBONUS bonus)
    {
        // Any held collectible and its effect object are destroyed before the new one replaces it;
        // the call always returns true.
        if (m_CurrentCollectible != null)
        {
            if (m_CurrentCollectible.mFx != null)
                Destroy(m_CurrentCollectible.mFx.gameObject);
            Destroy(m_CurrentCollectible.gameObject);
        }
        m_CurrentCollectible = bonus;
        return true;
    }

    public void HitByLightning()
    {
        // Iced players are immune to lightning.
        if (mStatusModifier.getStatus() == STATUS.ICED)
        {
            return;
        }

        m_HitByLighting = true;
        // Update only clears m_HitByLighting and restores the display after this override ends,
        // because it returns early while the override is active.
        mVelocityOverrider.overrideVelocity(0, 1.0f, new Vector3(), mMovmentController.mGravity, mMovmentController.mMaxYSpeed, 2.0f, false, false);

        Instantiate(PrefabHelper.INSTANCE.m_PrefabLightning, transform.position, new Quaternion());
        mStunedSprite.SetActive(true);

        mDisplayController.EnableDisplay(false);
    }

    public bool Hit(OffensiveBox Box)
    {
        // Both checks return false with no effect. Any effect outside the three handled cases
        // still returns true.
        if (m_CurReco > 0.0f)
            return false;
        if (mInvincibility.isInvincible())
            return false;

        switch (Box.m_Effect)
        {
            case HitEffect.SELF_BUMP:
                SoundManager.getInstance().play(SOUND.PUNCH, getPadId() - 1);
                // SELF_BUMP pushes without stun and cancels the stomp. BUMP and GO_THRU_FLOOR stun
                // for m_StunDuration, and GO_THRU_FLOOR also disables the collider for the push's
                // duration.
                mVelocityOverrider.overrideVelocity(Box.m_Power, Box.m_Duration, Box.m_Direction, mMovmentController.mGravity, mMovmentController.mMaxYSpeed, 0, false, false);
                mMovmentController.stopStomp();
                break;
            case HitEffect.BUMP:
                SoundManager.getInstance().play(SOUND.PUNCH, getPadId() - 1);
                mVelocityOverrider.overrideVelocity(Box.m_Power, Box.m_Duration, Box.m_Direction, mMovmentController.mGravity, mMovmentController.mMaxYSpeed, m_StunDuration, true, false);
                break;
            case HitEffect.GO_THRU_FLOOR_biatch:
                mVelocityOverrider.overrideVelocity(Box.m_Power, Box.m_Duration, Box.m_Direction, mMovmentController.mGravity, mMovmentController.mMaxYSpeed, m_StunDuration, true, false);
                StartCoroutine(CRDisableColliderDuringTime(Box.m_Duration));
                break;
        }
        return true;
    }

    private IEnumerator CRDisableColliderDuringTime(float time)
    {
        // GetComponent returns the first Collider2D on the object; the same one is re-enabled
        // after the delay.
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(time);
        GetComponent<Collider2D>().enabled = true;
    }

    private void EnableSpeedBonus(float time)
    {
        mMovmentController.EnableSpeedBonus(time);
    }

	// Use this for initialization
	void Start () 
    {
        if (m_IsNewMenu)
        {
            // Must run before m_AtkManager.Init, which picks the punch prefab by m_CharID.
            SetCharID(m_NewMenuCharId);
        }

        mStunedSprite.SetActive(false);
        // Starts the hit-recovery window.
        m_CurReco = m_RecoveryTime;

        mBody = GetComponent<Rigidbody2D>();
        var particleSystem = GetComponentInChildren<ParticleSystem>();
        // Only one system is returned, and it is passed on only if its name contains
        // "particle_run"; otherwise movement receives null.
        if (particleSystem != null)
        {
            if (particleSystem.name.Contains("particle_run") == false)
            {
                particleSystem = null;
            }        
        }
        // mBody must be fetched before these inits, which keep it.
        mMovmentController.init(this, mBody, particleSystem);
        mVelocityOverrider.init(mBody, this);
        mDash.init(mBody);

        PlayerStore.getInstance().registerPlayer(this);  
        m_AtkManager.Init(this);
        
        mStatusModifier = GetComponent<StatusModifier>();
        
        mInvincibility.init(GetComponentInChildren<BlinkAll>());
        mPlayerSpriteVisibility.init(GetComponentsInChildren<SpriteRenderer>(true));
    }

    
	
	// Update is called once per frame
	void Update () 
    {
        if (m_IsNewMenu)
        {
            if (m_IsInit == false)
                return;
        }
        // Outside RUNNING only menu movement runs; on GAME_OVER the velocity is zeroed first.
        if (GameManager.sInstance.mState != GAME_STATE.RUNNING)
        {
            if (GameManager.sInstance.mState != GAME_STATE.GAME_OVER)
            {
                mMovmentController.updateInMenu();
            }
            else
            {
                mBody.velocity = Vector3.zero;
            }
            mMovmentController.updateInMenu();
            return;
        }
        if (mMovmentController.mCurrentGravity < 0)
        {
            Debug.Log("gravity : " + mMovmentController.mCurrentGravity);
        }

        if (m_CurReco > 0.0f)
        {
            m_CurReco -= Time.deltaTime;
        }

        mInvincibility.update();
        mPlayerSpriteVisibility.update();

        // Input is buffered before the early returns below, so presses made during an override or
        // a dash are still captured.
        mMovmentController.bufferInput();
          
        // Each of these ends the frame before collectibles, attacks and normal movement: first an
        // active velocity override, then the ice status, then an active dash.
        if (mVelocityOverrider.isActive())
        {
            mVelocityOverrider.update();
            return;
        }

        if (m_HitByLighting)
        {
            mStunedSprite.SetActive(false);
            m_HitByLighting = false;
            mDisplayController.EnableDisplay(true);

        }

        if (mStatusModifier.getStatus() == STATUS.ICED)
        {
            mDash.Stop(1.0f);
            // This makes the downward override active, so later frames return early above until it
            // ends. If the player is still iced then, the push repeats.
            mVelocityOverrider.overrideVelocity(5, 1.0f, new Vector3(0, -1, 0), mMovmentController.mGravity, mMovmentController.mCurrentMaxGravity, 2.0f, false, false);
            mMovmentController.computeGravity();

            mPreviousStatus = mStatusModifier.getStatus();

            return;
        }

        // After thawing, mPreviousStatus catches up with the current status once.
        if (mPreviousStatus == STATUS.ICED)
        {
            mPreviousStatus = mStatusModifier.getStatus();
        }

        if (mDash.isActive())
        {
            mDash.update();
            return;
        }

        // Cleared only by the rocket boost, which skips normal movement for that frame.
        var launchAtk = true;

        if (m_CurrentCollectible != null)
        {
            switch (m_CurrentCollectible.m_Type)
            {
                case BonusType.ICE_BOMB:
                    // Most bonuses fire when Y, LB or RB is pressed this frame. Each one clears
                    // m_CurrentCollectible after Used, so it applies once.
                    if (Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.Y)) ||
                        Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.LB)) ||
                        Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.RB)))
                    {
                        m_CurrentCollectible.Used();
                        m_AtkManager.LaunchIceBomb();
                        m_CurrentCollectible = null;
                    }
                    break;
                case BonusType.SPEED_UP:
                    if (Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.Y)) ||
                    Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.LB)) ||
                    Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.RB)))
                    {
                        m_CurrentCollectible.Used();
                        EnableSpeedBonus(5);
                        m_CurrentCollectible = null;
                    }
                    break;
                case BonusType.DOUBLE_JUMP:
                    // DOUBLE_JUMP is kept, and nothing is done with it here.
                    break;
                case BonusType.FROZEN_PLATEFORM:
                    // FROZEN_PLATEFORM is consumed on the first running frame, with no button
                    // press.
                    m_CurrentCollectible.Used();
                    m_CurrentCollectible = null;
                    break;
                case BonusType.STUN_ALL:
                    if (Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.Y)) ||
                    Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.LB)) ||
                    Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.RB)))
                    {
                        SoundManager.getInstance().play(SOUND.BOLT, getPadId() - 1);
                        // Lightning hits every other registered player; iced players ignore it.
                        foreach (var t in PlayerStore.getInstance().getPlayers())
                        {
                            if (t != this)
                            {
                                t.HitByLightning();
                            }
                        }
                        m_CurrentCollectible.Used();
                        m_CurrentCollectible = null;
                    }
                    break;
                case BonusType.INVERT_OPPONENT_CONTROLS:
                    if (Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.Y)) ||
                    Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.LB)) ||
                    Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.RB)))
                    {
                        foreach (var t in PlayerStore.getInstance().getPlayers())
                        {
                            if (t != this)
                            {
                                t.InvertControlsForTime(4);
                            }
                        }
                        m_CurrentCollectible.Used();
                        m_CurrentCollectible = null;
                    }
                    break;
                case BonusType.ROCKET_UP:
                    if (Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.Y)) ||
                    Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.LB)) ||
                    Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.RB)))
                    {
                        SoundManager.getInstance().play(SOUND.HYPER_JUMP, getPadId() - 1);
                        launchAtk = false;
                        ApplyRocketBoost();
                        m_CurrentCollectible.Used();
                        m_CurrentCollectible = null;
                    }
                    break;
                case BonusType.HIDE_OTHERS:
                    if (Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.Y)) ||
                        Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.LB)) ||
                        Input.GetButtonDown(InputHelper.GetButtonName(mPadId, PadButton.RB)))
                    {
                        foreach (var t in PlayerStore.getInstance().getPlayers())
                        {
                            if (t != this)
                            {
                                t.mPlayerSpriteVisibility.hide(2.0f);
                                SoundManager.getInstance().play(SOUND.INVISIBILITY, t.getPadId() - 1);
                            }
                        }
                        m_CurrentCollectible.Used();
                        m_CurrentCollectible = null;
                    }
                    break;
            }
        }


        // The attack manager runs whenever this point is reached, including on the rocket-boost
        // frame.
        m_AtkManager.update();
        if (launchAtk)
        {
            mMovmentController.update(false);
        }
    }

    public Rigidbody2D GetBody()
    {
        return mBody;
    }

    public void SetPadID(int PadID)
    {
        mPadId = PadID;
    }

    public void SetCharID(int CharID)
    {
        Debug.Log("Char model loaded : " + CharID);
        m_CharID = CharID;

        
        ManagerPlayerDisplay.INSTANCE.InitPlayerDisplay(this, CharID);
        
    }

    public void Init(PlayerToLoad playertoload)
    {
        Debug.Log("Creating player ---- pad : " + playertoload.m_PadID + " ---- model : " + playertoload.m_CharID);
        SetPadID(playertoload.m_PadID);
        // Setting m_IsInit lets Update run when m_IsNewMenu is set. The object name records the
        // pad and model ids.
        m_IsInit = true;
        gameObject.name = "PLAYER_pid" + playertoload.m_PadID + "_mid" + playertoload.m_CharID;  
    }

    public void setInvincible()
    {
        mInvincibility.setInvincible();
    }

    void FixedUpdate()
    {
        // Mirrors Update. Menu motion runs outside RUNNING; otherwise only the first active of
        // override, dash or normal motion applies.
        if (GameManager.sInstance.mState != GAME_STATE.RUNNING)
        {
            if (GameManager.sInstance.mState != GAME_STATE.GAME_OVER)
            {
                mMovmentController.applyMotionInMenu();
            }
            else
            {
                mBody.velocity = Vector3.zero;
            }
            mMovmentController.applyMotionInMenu();
            return;
        }
        if (mVelocityOverrider.isActive())
        {
            mVelocityOverrider.fixedUpdate();
            return;
        }

        if (mDash.isActive())
        {
            mDash.fixedUpdate();
            return;
        }

        mMovmentController.applyMotion();
    }

    public int getPadId()
    {
        return mPadId;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Stay re-asserts the flag on every physics step. If two platforms overlap and one is
        // exited, the flag is false only until the next Stay from the other.
        if (other.CompareTag("plateform"))
        {
            mMovmentController.mOverlapFloor = true;
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("plateform"))
        {
            mMovmentController.mOverlapFloor = true;
        }

    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("plateform"))
            mMovmentController.mOverlapFloor = false;
    }
}
