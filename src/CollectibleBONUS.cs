/*
 * Implements a pickup that grants a random bonus to the first player who touches it. On contact it
 * picks the bonus type and hands itself to that player. It then disables itself, leaves the
 * spawner's list and plays the power-up sound. When SetCollectibleBonus returns true, it also
 * spawns an icon effect above the player. The player later calls Used, which starts that icon's
 * fade and destroys the pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectibleBONUS : MonoBehaviour 
{
    public BonusType m_Type;    // type for player
    private bool m_Colided;     // BONUS is currently colided
    private bool m_DebugSpawner;
    public GameObject mEffect;
    public FadeOutAndSlide mFx;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Without this guard, a second overlap before deactivation could award the bonus twice.
        if (m_Colided)
            return;

        Player script = col.GetComponent<Player>();
        if (script != null)
        {
            // The type is chosen before the pickup is handed to the player, so m_Type already
            // holds the final type at that call.
            setBonus(script);
            m_Colided = true;
            bool used = script.SetCollectibleBonus(this);
            Looted();
            // Pad ids start at 1, so subtracting one gives the zero-based channel, matching the
            // scores index below.
            SoundManager.getInstance().play(SOUND.POWER_UP, script.getPadId() - 1);
            if (used && mEffect != null)
            {
                // The effect is parented to the player 3.5 units above their position so it
                // follows them. Its sprite is set only when BonusManager returns one for this
                // type.
                GameObject fxGO = GameObject.Instantiate(mEffect, col.transform.position + new Vector3(0, 3.5f, 0) , Quaternion.identity, col.transform);
                FadeOutAndSlide fx = fxGO.GetComponent<FadeOutAndSlide>();
                Sprite sprt = BonusManager.sInstance.getSpriteForBonus(m_Type);
                if (sprt != null)
                    fx.setSprite(sprt);
                // Kept so Used can start the effect later; FadeOutAndSlide stays still until start
                // is called.
                mFx = fx;
            }
        }
    }

    /// <summary>
    /// Deactivating instead of destroying keeps this component alive, so Used can still reach mFx
    /// and destroy the object later.
    /// </summary>
    private void Looted()
    {
        BonusSpawner.getInstance().removeReference(gameObject);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the pending icon fade, if there is one, then destroys the pickup.
    /// </summary>
    public void Used()
    {
        if (mFx != null)
            mFx.start();
        Destroy(gameObject);
    }

    public void setBonus(Player player)
    {
        if (m_DebugSpawner)
        {
            Debug.Log("CAUTION : SPAWNER IS IN DEBUG MODE (set m_DebugSpawner to false to disable)");
        }

        int[] scores = ManagerScore.getInstance().getScores();
        int playerId = player.getPadId();
        // Pad id 1 maps to scores[0]; an id outside 1..scores.Length throws.
        int playerScore = scores[playerId - 1];

        // place is one plus the number of higher scores, and equal counts ties including this
        // player. For example, scores {5, 8, 5, 2} for a player on 5 give place 2 and equal 2.
        int place = 1;
        int equal = 0;
        for (int i = 0; i < scores.Length; i++)
        {
            if (scores[i] > playerScore)
                place++;
            else if (scores[i] == playerScore)
                equal++;
        }

        // Assign bonus type
        if (m_DebugSpawner)
        {
            m_Type = BonusType.HIDE_OTHERS;
        }
        else
        {
            // The int overload excludes the upper bound, giving 0..6. Results 0 and 1 both map to
            // STUN_ALL, so it comes up twice as often as each other type.
            int randomresult = Random.Range(0, 7);
            if (randomresult == 0)
                m_Type = BonusType.STUN_ALL;
            else if (randomresult == 1)
                m_Type = BonusType.STUN_ALL;
            else if (randomresult == 2)
                m_Type = BonusType.HIDE_OTHERS;
            else if (randomresult == 3)
                m_Type = BonusType.ICE_BOMB;
            else if (randomresult == 4)
                m_Type = BonusType.INVERT_OPPONENT_CONTROLS;
            else if (randomresult == 5)
                m_Type = BonusType.ROCKET_UP;
            else if (randomresult == 6)
                m_Type = BonusType.SPEED_UP;
        }
    }
}
