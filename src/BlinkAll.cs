/*
 * Fades all child sprites back and forth between m_MinA and m_MaxA at m_Speed per second. The
 * first renderer's color is the shared value each frame, and disabling the component puts opacity
 * back to full.
 */
using UnityEngine;

public class BlinkAll : MonoBehaviour
{
    /// <summary>
    /// True while alpha is rising; the default false means the first frames fade down toward
    /// m_MinA.
    /// </summary>
    private bool m_GoUp;
    public float m_MaxA;
    public float m_MinA;
    public float m_Speed;
    public Vector2 m_MaxSpeed;

    public SpriteRenderer[] m_SpiteRenderer;

    void Awake()
    {
        // Passing true also collects renderers on inactive children.
        m_SpiteRenderer = GetComponentsInChildren<SpriteRenderer>(true);
    }

    // Update is called once per frame
    void Update()
    {
        var color = new Color();
        if (m_SpiteRenderer != null)
        {
            // Alpha is read from the first renderer only and written to all of them, so every
            // sprite also takes that renderer's RGB.
            color = m_SpiteRenderer[0].color;
        }

        if (m_GoUp)
        {
            // At m_Speed 2 and a 0.016 s frame, alpha rises by 0.032.
            color.a += m_Speed * Time.deltaTime;
            if (color.a >= m_MaxA)
            {
                color.a = m_MaxA;
                m_GoUp = false;
                // A new speed is drawn from [x, y] at each turnaround only when both values are
                // non-zero; otherwise m_Speed stays fixed.
                if (m_MaxSpeed.x != 0 && m_MaxSpeed.y != 0)
                    m_Speed = Random.Range(m_MaxSpeed.x, m_MaxSpeed.y);
            }

        }
        else
        {
            color.a -= m_Speed * Time.deltaTime;
            if (color.a <= m_MinA)
            {
                color.a = m_MinA;
                m_GoUp = true;
                if (m_MaxSpeed.x != 0 && m_MaxSpeed.y != 0)
                    m_Speed = Random.Range(m_MaxSpeed.x, m_MaxSpeed.y);
            }
        }

        if (m_SpiteRenderer != null)
        {
            setColor(color);
        }
    }

    public void OnDisable()
    {
        var color = new Color();
        if (m_SpiteRenderer != null)
        {
            color = m_SpiteRenderer[0].color;
        }

        color.a = 1;
        if (m_SpiteRenderer != null)
        {
            setColor(color);
        }
    }

    public void setColor(Color color)
    {
        foreach (var t in m_SpiteRenderer)
        {
            t.color = color;
        }
    }
}
