/*
 * Trigger hitbox for one player's rocket-jump attack: on touching another player it aims the
 * knockback away from the owner, and on an accepted hit spawns a tinted impact effect.
 */
using UnityEngine;

public class AtkRocketJump : OffensiveBox
{
	public GameObject m_HitFXPos;

	public GameObject m_HitFX;

	void OnTriggerEnter2D(Collider2D col)
	{
		Player p = col.GetComponent<Player>();
		if (p!=null && p != m_Owner)
		{
			// Set before Hit, which receives this box; x is +1 when the victim stands to the right
			// of the owner.
			if (p.transform.position.x > m_Owner.transform.position.x)
			{
				m_Direction.x = 1.0f;
			}
			else
			{
				m_Direction.x = -1.0f;
			}

			if (p.Hit(this))
			{
				GameObject fx = Instantiate(m_HitFX);
				fx.transform.localRotation = Quaternion.Euler(0,0,-90);
				fx.transform.localScale = transform.localScale;
				fx.transform.position = m_HitFXPos.transform.position;
				fx.GetComponent<SpriteRenderer>().color = m_Owner.GetPlayerHitColor();
			}
		}
	}
}
