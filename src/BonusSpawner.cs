/*
 * Periodically spawns a random bonus prefab at a random free spawn point, keeping the number of
 * live bonuses under a cap. Awake stores the instance for getInstance. Update calls spawn every
 * mBonusSpawnDelay seconds, and removeReference frees the slot and count that spawn used.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusSpawner : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the last spawner to wake is the one returned.
    /// </summary>
    static BonusSpawner sInstance;

    public GameObject[] mBonus;
    public SpawnPoint[] mSpawnPoints;

    public int mMawBonusInField = 3;
    
    int mCurrentBonusInField;

    public float mBonusSpawnDelay = 4;
    float mLastSpawnTry;

    private void Awake()
    {
        sInstance = this;
    }

    public static BonusSpawner getInstance()
    {
        return sInstance;
    }

    // Start is called before the first frame update
    void Start()
    {
        mLastSpawnTry = Time.time;
        mCurrentBonusInField = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: with a delay of 4 and a last try at 10.0, spawn runs once Time.time reaches
        // 14.0. The timer resets even when nothing spawns.
        if(mLastSpawnTry + mBonusSpawnDelay <= Time.time)
        {
            spawn();
            mLastSpawnTry = Time.time;
        }
    }

    void spawn()
    {
        if (mCurrentBonusInField >= mMawBonusInField || mBonus.Length == 0)
        { 
            return;
        }

        List<SpawnPoint> freeSpawn = new List<SpawnPoint>();
        for(int i = 0; i < mSpawnPoints.Length; i++)
        {
            if(mSpawnPoints[i].mAttached == null)
            {
                freeSpawn.Add(mSpawnPoints[i]);
            }
        }

        SpawnPoint[] freeSpawnArray = freeSpawn.ToArray();

        if (freeSpawnArray.Length == 0)
        {
            return;
        }

        // With int arguments, Random.Range never returns the max, so the index stays within the
        // array.
        int index = Random.Range(0, mBonus.Length);
        GameObject bonusObject = mBonus[index];
        index = Random.Range(0, freeSpawnArray.Length);
        SpawnPoint spawnPoint = freeSpawnArray[index];

        GameObject createdGO = Instantiate(bonusObject, spawnPoint.transform.position, Quaternion.identity);
        spawnPoint.mAttached = createdGO;
        mCurrentBonusInField++;
    }

    /// <summary>
    /// Clears every point holding this object and decrements the count for each. Passing an object
    /// no point holds changes nothing.
    /// </summary>
    public void removeReference(GameObject bonus)
    {
        for (int i = 0; i < mSpawnPoints.Length; i++)
        {
            if (mSpawnPoints[i].mAttached != null && mSpawnPoints[i].mAttached == bonus)
            {
                mSpawnPoints[i].mAttached = null;
                mCurrentBonusInField--;
            }
        }
    }
}
