/*
 * Runs a player's punch and ice-bomb throw. update manages the attack cooldown and the X-button
 * punch, which spawns the character's punch and starts a dash. LaunchIceBomb throws a bomb owned
 * by the player. Init must run after the player's character id is set, since it picks the punch by
 * that id.
 */
using UnityEngine;

public class PlayerAtkManager : MonoBehaviour {
    
    public GameObject m_IceBombProjectile;
    public AtkPunch m_AtkPunch;
    public Transform m_BombSpawnPoint;
    public AtkPunch[] m_BasePunchs;

    public Player m_Player;

    private float m_DelayBeforeNextAtk;

    public float mDashPower;
    public float mDashDuration;

    public void LaunchIceBomb()
    {
        var IceBomb = Instantiate(m_IceBombProjectile, m_BombSpawnPoint.position, Quaternion.identity);
        IceBomb.GetComponent<IceBomb>().SetOwner(m_Player);

        var currentVelocity = m_Player.GetBody().velocity;

        // The sign comes from the display's direction scaler: a scale x of -1 gives sign +1, a
        // throw to the right.
        var sign = -m_Player.mDisplayController.m_DirScaler.localScale.x;

        var bombVelocity = new Vector3(sign * 25.0f, 20, 0);
        // The player's horizontal speed is added only when moving the same way as the throw. For
        // example, sign 1 with velocity x 8 gives impulse (33, 20).
        if (Mathf.Sign(sign) == Mathf.Sign(currentVelocity.x))
        {
            bombVelocity.x += currentVelocity.x;
        }

        IceBomb.GetComponent<IceBomb>().setVelocity(bombVelocity);
    }

    public void Init(Player player)
    {
        m_Player = player;
        m_AtkPunch = m_BasePunchs[m_Player.m_CharID];
    }

	public void update()
	{
	    if (m_DelayBeforeNextAtk > 0)
	    {
	        m_DelayBeforeNextAtk -= Time.deltaTime;
	    }

        // Presses during the cooldown are dropped, not queued.
        if (m_DelayBeforeNextAtk <= 0)
        {

            if (Input.GetButtonDown(InputHelper.GetButtonName(m_Player.getPadId(), PadButton.X)))
            {
                var atk = Instantiate(m_AtkPunch.gameObject);
                atk.GetComponent<AtkPunch>().Init(m_Player);

                m_DelayBeforeNextAtk = m_AtkPunch.m_DelayAfterCast;

                SoundManager.getInstance().play(SOUND.DASH, m_Player.getPadId() - 1);
                // The dash goes in the facing direction, and any stomp is cancelled.
                m_Player.mDash.overrideVelocity(mDashPower, m_Player.mMovmentController.Velocity, mDashDuration, new Vector3(-m_Player.mDisplayController.m_DirScaler.localScale.x, 0, 0));
                m_Player.mMovmentController.stopStomp();
            }

        }
	}
}
