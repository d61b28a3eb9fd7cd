/*
 * Holds the registered players behind a static instance set in Awake. registerPlayer skips
 * duplicates, and getPlayers returns the live list, so callers see later registrations.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerStore : MonoBehaviour {

	private static PlayerStore sInstance;
	private List<Player> mPlayers;

	void Awake () 
	{
		sInstance = this;
		sInstance.mPlayers = new List<Player>();
	}
	
	public static PlayerStore getInstance()
	{
		return sInstance;
	}

	public void registerPlayer(Player player)
	{
		if(!mPlayers.Contains(player))
			mPlayers.Add(player);
	}

	public List<Player> getPlayers()
	{
		return mPlayers;
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
