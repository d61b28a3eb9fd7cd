/*
 * Periodically rearranges the level's platforms into one of several preset layouts while the match
 * is RUNNING. Every mDelayBetweenChange seconds, changePosition picks a layout other than the
 * previous one. It then goes through the layout point by point and sends the nearest platform not
 * yet assigned to each point via setDestination. ChangePosInTime reschedules the next change, and
 * changeIsComming reports when a change is due within five seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformManager : MonoBehaviour
{

    private static PlatformManager sInstance;

    public TransformPool[] mConfigurations;
    public Plateform[] mPlatforms;

    public float mDelayBetweenChange;
    private float mLastChange;

    public int mLastConfig;


    // Use this for initialization
    void Awake()
    {
        sInstance = this;
    }

    public static PlatformManager getInstance()
    {
        return sInstance;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.sInstance.mState != GAME_STATE.RUNNING)
        {
            return;
        }

        // This check runs only while RUNNING, so a change that falls due during the countdown
        // fires on the first running frame.
        if (mDelayBetweenChange + mLastChange < Time.time)
        {
            changePosition();
        }

    }

    public bool changeIsComming()
    {
        if (GameManager.sInstance.mState != GAME_STATE.RUNNING)
        {
            return false;
        }

        // Example: a delay of 10 and a last change at time 100 make this true from time 105
        // onward.
        if (mDelayBetweenChange + mLastChange < Time.time + 5.0f)
        {
            return true;
        }
        return false;
    }

    public void ChangePosInTime(float time)
    {
        // Backdates mLastChange so the Update test fires time seconds from now; startGame passes
        // 3, matching the default three-second countdown.
        mLastChange = Time.time - mDelayBetweenChange + time;
    }

    public void changePosition()
    {
        mLastChange = Time.time;
        int newRand = mLastConfig;
        // Rerolls until the index differs, so the same layout never comes twice in a row; this
        // needs at least two configurations.
        while (newRand == mLastConfig)
        {
            newRand = Random.Range(0, mConfigurations.Length);
        }

        TransformPool t = mConfigurations[newRand];

        // Works on a copy because setToNearest nulls out claimed platforms, which leaves
        // mPlatforms intact.
        Plateform[] array = new Plateform[mPlatforms.Length];
        mPlatforms.CopyTo(array, 0);
        setToNearest(t.mTransform, array);
        mLastConfig = newRand;
    }


    /// <summary>
    /// Greedy matching in target order: earlier targets get first pick, so the result is not a
    /// globally shortest assignment. It needs at least as many platforms as targets.
    /// </summary>
    private void setToNearest(Transform[] mFixed, Plateform[] mMoving)
    {
        Vector3 dist;
        float sqMag = 0.0f;
        bool isSet;
        Plateform p;
        int iMem = -1;
        foreach (Transform t in mFixed)
        {
            iMem = -1;
            for (int i = 0; i < mMoving.Length; i++)
            {
                p = mMoving[i];
                if (p == null)
                {
                    continue;
                }
                dist = p.transform.position - t.position;
                isSet = false;
                // The first non-null platform always becomes the initial candidate, so the
                // leftover sqMag from the previous target never matters.
                if (iMem < 0)
                {
                    isSet = true;
                }
                else if (dist.sqrMagnitude < sqMag)
                {
                    isSet = true;
                }

                if (isSet)
                {
                    sqMag = dist.sqrMagnitude;
                    iMem = i;
                }
            }
            mMoving[iMem].setDestination(t.transform);
            // Nulling the slot keeps one platform from being sent to two targets.
            mMoving[iMem] = null;
        }
    }

    private void setToNearestV2(Transform[] mFixed, Plateform[] mMoving)
    {
        Vector3 dist;
        float sqMag = 0.0f;
        bool isSet;
        Plateform p;
        Transform t;
        int iMem = -1;

        for (int im = 0; im < mMoving.Length; im++)
        {
            iMem = -1;
            for (int i = 0; i < mFixed.Length; i++)
            {
                p = mMoving[im];
                t = mFixed[i];
                if (t == null)
                {
                    continue;
                }
                dist = p.transform.position - t.position;
                isSet = false;
                if (iMem < 0)
                {
                    isSet = true;
                }
                else if (dist.sqrMagnitude < sqMag)
                {
                    isSet = true;
                }

                if (isSet)
                {
                    sqMag = dist.sqrMagnitude;
                    iMem = i;
                }
            }
            mMoving[im].setDestination(mFixed[iMem]);
            mFixed[iMem] = null;
        }
    }
}
