/*
 * Central audio player reached through getInstance, which returns the last instance to wake. Music
 * and the start and victory jingles play on fixed sources. play maps each SOUND value to a
 * configured AudioSource and clones its GameObject; nothing here calls Play on the clone, so
 * playback depends on the source's own settings.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    private static SoundManager sInstance;

    public AudioSource mPlusUnAC;

    public AudioSource mDashAC;
    public AudioSource mFreezeAC;
    public AudioSource mFreezeOutAC;
    public AudioSource mInviAC;
    public AudioSource mPunchAC;
    public AudioSource mPowerUpAC;
    public AudioSource mBoltAC;
    public AudioSource mMoinsUn;
    public AudioSource mHyperJumpAc;
    public AudioSource mFirstStartAC;
    public AudioSource mMenuDenyAC;
    public AudioSource mMenuMoveAC;
    public AudioSource mMenuValidateAC;

    public AudioSource mMainMusic;

    public AudioClip mStartGameAC;
    public AudioClip mVictoryGameAC;

    public AudioSource[] mPlayerSources;
    public AudioSource mGeneralSource;

    // Use this for initialization

    void Awake()
    {
        sInstance = this;
    }

    public static SoundManager getInstance()
    {
        return sInstance;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    // MUSIC
    public void playMusic()
    {
        // Music plays on its own source, so stopMusic can stop it without touching the effects.
        mMainMusic.Play();
    }

    public void stopMusic()
    {
        mMainMusic.Stop();
    }

    public void playVictory()
    {
        // PlayOneShot lets the victory and start clips overlap on the single general source
        // without cutting each other off.
        mGeneralSource.PlayOneShot(mVictoryGameAC);
    }

    public void playGameStart()
    {
        mGeneralSource.PlayOneShot(mStartGameAC);
    }

    /// <summary>
    /// SOUND values with no branch here play nothing.
    /// </summary>
    public void play(SOUND sound, int playerId)
    {
        if (sound == SOUND.DASH)
        {
            // Dash, freeze, invisibility and plus-one clones spawn at the world origin with no
            // parent.
            Instantiate(mDashAC, Vector3.zero, Quaternion.identity);
        }
        else if (sound == SOUND.FIRST_START)
        {
            // Menu, punch and first-start clones keep the prefab's own position and rotation.
            Instantiate(mFirstStartAC);
        }
        else if (sound == SOUND.FREEZE)
        {
            Instantiate(mFreezeAC, Vector3.zero, Quaternion.identity);
        }
        else if (sound == SOUND.FREEZE_OUT)
        {
            Instantiate(mFreezeOutAC, Vector3.zero, Quaternion.identity);
        }
        else if (sound == SOUND.INVISIBILITY)
        {
            Instantiate(mInviAC, Vector3.zero, Quaternion.identity);
        }
        else if (sound == SOUND.MENU_DENY)
        {
            Instantiate(mMenuDenyAC);
        }
        else if (sound == SOUND.MENU_MOVE)
        {
            Instantiate(mMenuMoveAC);
        }
        else if (sound == SOUND.MENU_VALIDATE)
        {
            Instantiate(mMenuValidateAC);
        }
        else if (sound == SOUND.PLUS_UN)
        {
            Instantiate(mPlusUnAC, Vector3.zero, Quaternion.identity);
        }
        else if (sound == SOUND.PUNCH)
        {
            Instantiate(mPunchAC);
        }
        else if (sound == SOUND.POWER_UP)
        {
            // Power-up, bolt, minus-one and hyper-jump clones are placed at the world origin under
            // this manager.
            Instantiate(mPowerUpAC, Vector3.zero, Quaternion.identity, transform);
        }
        else if (sound == SOUND.BOLT)
        {
            // These three sounds are optional: an unassigned source simply plays nothing.
            if (mBoltAC != null)
            {
                Instantiate(mBoltAC, Vector3.zero, Quaternion.identity, transform);
            }
        }
        else if (sound == SOUND.MOINS_UN)
        {
            if (mMoinsUn != null)
            {
                Instantiate(mMoinsUn, Vector3.zero, Quaternion.identity, transform);
            }
        }
        else if (sound == SOUND.HYPER_JUMP)
        {
            if (mHyperJumpAc != null)
            {
                Instantiate(mHyperJumpAc, Vector3.zero, Quaternion.identity, transform);
            }
        }
    }
}
