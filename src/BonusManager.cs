/*
 * Looks up the sprite configured for a bonus type; the last BonusManager to wake becomes
 * sInstance.
 */
using UnityEngine;


[System.Serializable]
public class BonusSprite
{
	public BonusType bonus;
	public Sprite sprite;
}

public class BonusManager : MonoBehaviour {

	public BonusSprite[] mSpriteBonus;
	public static BonusManager sInstance;

	void Awake()
	{
		sInstance = this;
	}

	void Update () {
	}

	public Sprite getSpriteForBonus(BonusType bonus)
	{
		// The first matching entry wins; null comes back when none matches.
		foreach(BonusSprite b in mSpriteBonus)
		{
			if (bonus == b.bonus)
				return b.sprite;
		}
		return null;
	}
}
