/*
 * Makes a SpriteRenderer, or failing that a UI Image, pulse by moving its alpha back and forth
 * between m_MinA and m_MaxA at m_Speed per second. Each frame reads the current colour, steps the
 * alpha, clamps it at the bound it reached and reverses direction; disabling the component
 * restores full opacity.
 */
using UnityEngine;

public class Blink : MonoBehaviour {
    private bool m_GoUp;
    public float m_MaxA;
    public float m_MinA;
    public float m_Speed;
    /// <summary>
    /// When both x and y are nonzero, a new speed is drawn from this range at every turn; otherwise
    /// m_Speed stays fixed.
    /// </summary>
    public Vector2 m_MaxSpeed;

    private SpriteRenderer m_SpiteRenderer;
    private UnityEngine.UI.Image m_ImageRenderer;

	// Use this for initialization
    void Awake()
    {
        m_SpiteRenderer = GetComponent<SpriteRenderer>();
        m_ImageRenderer = GetComponent<UnityEngine.UI.Image>();
    }
	
	// Update is called once per frame
	void Update () {

        // Stays all-zero when neither renderer exists, and then nothing is written back.
        Color col = new Color();

        if (m_SpiteRenderer != null)
	    {
            col = m_SpiteRenderer.color;
        }
        else if (m_ImageRenderer != null)
        {
            col = m_ImageRenderer.color;
        }
        
        if (m_GoUp)
        {
            // Example: speed 2 takes alpha from 0.2 to 1 in 0.4 seconds; m_GoUp starts false, so
            // the first phase fades down.
            col.a += m_Speed * Time.deltaTime;

            if (col.a >= m_MaxA)
            {
                col.a = m_MaxA;
                m_GoUp = false;
                if (m_MaxSpeed.x != 0 && m_MaxSpeed.y != 0)
                {
                    m_Speed = Random.Range(m_MaxSpeed.x, m_MaxSpeed.y);
                }
            }
        }
        else
        {
            col.a -= m_Speed * Time.deltaTime;

            if (col.a <= m_MinA)
            {
                col.a = m_MinA;
                m_GoUp = true;

                if (m_MaxSpeed.x != 0 && m_MaxSpeed.y != 0)
                {
                    m_Speed = Random.Range(m_MaxSpeed.x, m_MaxSpeed.y);
                }
            }
        }

        if (m_SpiteRenderer != null)
        {
            m_SpiteRenderer.color = col;
        }
        else if (m_ImageRenderer != null)
        {
            m_ImageRenderer.color = col;
        }
	}

    public void OnDisable()
    {
        Color col = new Color();
        if (m_SpiteRenderer != null)
        {
            col = m_SpiteRenderer.color;
        }
        else if (m_ImageRenderer != null)
        {
            col = m_ImageRenderer.color;
        }

        // Alpha goes back to 1 so a disabled blink leaves the graphic fully visible; ManagerMenu
        // relies on this when it disables Blink before its own fade.
        col.a = 1f;
        if (m_SpiteRenderer != null)
        {
            m_SpiteRenderer.color = col;
        }
        else if (m_ImageRenderer != null)
        {
            m_ImageRenderer.color = col;
        }
    }
}
