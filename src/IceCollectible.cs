/*
 * A timed area freeze that tracks platform- and player-tagged colliders inside its trigger. Once
 * mLifeDuration seconds have passed since Start, it gives each tracked object that has a
 * StatusModifier the ICED status for mFreezeDuration, then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(CircleCollider2D))]
public class IceCollectible : MonoBehaviour
{
    List<Collider2D> mDetectedObjs;
    public float mFreezeDuration;
    public float mLifeDuration;

    private float mlifeStart;
    // Use this for initialization
    void Start()
    {
        mDetectedObjs = new List<Collider2D>();
        mlifeStart = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: started at 10 s with a 3 s life, it explodes on the first frame at or after 13
        // s.
        if (mlifeStart + mLifeDuration <= Time.time)
        {
            explode();
        }
    }

    private void explode()
    {
        foreach (var t in mDetectedObjs)
        {
            var mod = t.GetComponent<StatusModifier>();
            if (mod != null)
            {
                mod.setStatus(STATUS.ICED, mFreezeDuration);
            }
        }
        Destroy(gameObject);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("plateform") || other.CompareTag("Player"))
        {
            // Stay fires every physics step, so the Contains check keeps each collider in the list
            // only once.
            if (!mDetectedObjs.Contains(other))
            {
                mDetectedObjs.Add(other);
            }
        }

    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("plateform") || other.CompareTag("Player"))
        {
            if (!mDetectedObjs.Contains(other))
            {
                mDetectedObjs.Add(other);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("plateform") || other.CompareTag("Player"))
        {
            if (mDetectedObjs.Contains(other))
            {
                mDetectedObjs.Remove(other);
            }
        }
    }
}
