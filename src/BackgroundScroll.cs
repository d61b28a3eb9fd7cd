using UnityEngine;

/// <summary>
/// Lowers the background 10 units for each point in the total score.
/// </summary>
public class BackgroundScroll : MonoBehaviour {

	// Use this for initialization
	float m_BaseY;
	float m_MaxUpY = 200.0f;
	void Start () 
	{
		m_BaseY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 pos = transform.position;
		pos.y = m_BaseY - ( ManagerScore.getInstance().GetScoreSum() * 10.0f);
		transform.position = pos;
	}
}
