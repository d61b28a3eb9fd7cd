using UnityEngine;

public class ScoreModifier : MonoBehaviour
{
	public Transform mTeleportPos;
	public int mScoreDelta = 1;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Any collider carrying a Player adds mScoreDelta to that pad's score at id minus one. It
		// then moves the player to mTeleportPos.
		Player player = other.GetComponent<Player>();
		if(player !=null)
		{
			ManagerScore.getInstance().addDeltaTo(player.getPadId()-1, mScoreDelta);
			player.gameObject.transform.position = mTeleportPos.position;
		}
	}
}
