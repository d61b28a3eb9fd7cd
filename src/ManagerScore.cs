/*
 * Keeps one score per player in a four-slot array, reachable through the static instance set in
 * Awake, and rewrites the TextMesh after every change. Each frame it checks every player
 * registered in PlayerStore except pad PLAYER_0. A player who crosses the upper limit from below
 * gains a point and is moved just above the lower limit. A player who crosses the lower limit from
 * above loses a point and is moved just below the upper limit. Score slots are indexed by pad id
 * minus one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerScore : MonoBehaviour {
	private static ManagerScore sInstance;
	public TextMesh mScoreText;
	public Transform mLimitUp;
	public Transform mLimitDown;

	private int[] mScores;
	private float[] mPreviousPlayerY = new float[4];

	void Awake () 
	{
		sInstance = this;
		mScores = new int[4];
	}
	
	public static ManagerScore getInstance()
	{
		return sInstance;
	}
	
	// Use this for initialization
	void Start () 
	{
		updateUIScore();
	}

	public float GetScoreSum()
	{
		int sum = 0;
		foreach(int score in mScores)
		{
			sum+=score;
		}
		return sum;
	}

	// Update is called once per frame
	void Update () 
	{
		if(mPreviousPlayerY == null)
			mPreviousPlayerY = new float[PlayerStore.getInstance().getPlayers().Count];

		foreach(Player player in PlayerStore.getInstance().getPlayers())
		{
			if(player.getPadId() != (int)PadId.PLAYER_0)
			{
				Transform playerTransform = player.transform;
				// The check against the previous y counts only a crossing, so a player resting
				// past a limit scores once, not every frame.
				if(playerTransform.position.y >= mLimitUp.position.y)
				{
					if(mPreviousPlayerY[player.getPadId()-1] < mLimitUp.position.y)
					{
						addDeltaTo(player.getPadId()-1, 1);
						// With limits at 5 and -5, a y of 5.2 after 4.9 scores, then becomes -4.9,
						// so the lower check below (y <= -5) is false this frame.
						playerTransform.position = new Vector3(playerTransform.position.x, mLimitDown.position.y + 0.1f, playerTransform.position.z);
						SoundManager.getInstance().play(SOUND.PLUS_UN, player.getPadId()-1);
					}
				}
				if(playerTransform.position.y <= mLimitDown.position.y)
				{
					if(mPreviousPlayerY[player.getPadId()-1] > mLimitDown.position.y)
					{
						addDeltaTo(player.getPadId()-1, -1);
						playerTransform.position = new Vector3(playerTransform.position.x, mLimitUp.position.y - 0.1f, playerTransform.position.z);
						SoundManager.getInstance().play(SOUND.MOINS_UN, player.getPadId()-1);
					}
				}
				// Stores the teleported y, so the next frame does not see a fresh crossing.
				mPreviousPlayerY[player.getPadId()-1] = playerTransform.position.y;
			}			
		}
	}

	public void addDeltaTo(int playerId, int deltaScore)
	{
		if(playerId <0 || playerId>=mScores.Length)
			return;

		mScores[playerId] += deltaScore;
		// Scores never go below zero: 0 with a delta of -1 stays 0.
		if(mScores[playerId]<0)
			mScores[playerId]=0;
		updateUIScore();
	}

	public void resetScore()
	{
		for(int i=0; i<mScores.Length; i++)
		{
			mScores[i] = 0;
		}
		updateUIScore();
	}

	public int[] getScores()
	{
		// Returns the array itself, so writes by a caller change the scores without refreshing the
		// text.
		return mScores;
	}

	public int[] getBestPlayers()
	{
		List<Player> players = Player.m_PlayersList;
		// Starting at -1 lets any score of zero or more win. All tied players are returned, and
		// the array is empty when no player is initialised and in the game.
		int bestScore = -1;
		foreach(Player player in players )
		{
			if(!player.m_IsInit || player.m_IsNotInGame)
				continue;
			if(bestScore<mScores[player.getPadId()-1])
				bestScore = mScores[player.getPadId()-1];
		}

		List<int> playerIds = new List<int>();
		foreach(Player player in players )
		{
			if(!player.m_IsInit || player.m_IsNotInGame)
				continue;

			if(bestScore==mScores[player.getPadId()-1])
				playerIds.Add(player.getPadId()-1);
		}

		return playerIds.ToArray();
	}

	public void updateUIScore()
	{
		if(mScoreText == null)
			return;

		string txt = string.Empty;
		for(int i=0; i<mScores.Length; i++)
		{
			// Builds one line per slot, such as "p1 : 3".
			txt += ("p"+(i+1)+" : "+mScores[i])+"\n";
		}

		mScoreText.text = txt;
	}
}
