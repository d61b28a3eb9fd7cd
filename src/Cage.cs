/*
 * Slides a cage door up while at least one player stands in the trigger and back down once all
 * have left. Entry adds the player to a list, exit removes one copy, and Update moves the door's
 * local offset by m_GoUpSpeed per second, clamped between 0 and m_UpDist.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cage : MonoBehaviour
{
	Vector3 m_YStart;

	public float m_UpDist = 3.0f;
	public float m_GoUpSpeed = 3.0f;
	public Transform m_CageDoorExt; 
	public GameObject m_CageDoorInt;

	float m_CurUpDist = 0.0f;

	bool m_IsGoingUp = false;

	List<Player> m_PlayersColliding = new List<Player>();
	// Use this for initialization
	void Start ()
	{
		m_YStart = m_CageDoorExt.localPosition;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		Player p = col.GetComponent<Player>();
		if (p != null)
		{
			// There is no duplicate check: a player entering through two colliders is listed twice
			// and needs two exits.
			m_PlayersColliding.Add(p);
			m_IsGoingUp = true;
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		Player p = col.GetComponent<Player>();
		if (p != null)
		{
			m_PlayersColliding.Remove(p);
			if (m_PlayersColliding.Count <= 0)
			{
				m_IsGoingUp =false;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_IsGoingUp)
		{
			m_CurUpDist += Time.deltaTime * m_GoUpSpeed;
			if (m_CurUpDist > m_UpDist)
			{
				m_CurUpDist = m_UpDist;
			}
				
			m_CageDoorExt.localPosition = m_YStart+ new Vector3(0,m_CurUpDist,0);
		}
		else
		{

			m_CurUpDist -= Time.deltaTime * m_GoUpSpeed;
			if (m_CurUpDist < 0)
			{
				m_CurUpDist = 0;
			}
			
			m_CageDoorExt.localPosition = m_YStart+ new Vector3(0,m_CurUpDist,0);
		}
	}
}
