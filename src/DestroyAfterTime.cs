/*
 * Destroys its game object after m_TimeMax seconds of scaled frame time. SetTimeMax restarts the
 * countdown with a new length.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    float m_TimeLeft;
    public float m_TimeMax = 3;

    void Awake()
    {
        m_TimeLeft = m_TimeMax;
    }

    public void SetTimeMax(float TimeMax)
    {
        m_TimeMax = TimeMax;
        m_TimeLeft = TimeMax;
    }

    void Update()
    {
        m_TimeLeft -= Time.deltaTime;
        if (m_TimeLeft <= 0.0f)
        {
            Destroy(gameObject);
        }
    }
}
