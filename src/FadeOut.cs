/*
 * Sets every child sprite, inactive ones included, to 0.4 alpha on Start. It then lowers each
 * alpha by 2 per second and destroys the object at zero, about 0.2 seconds later.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour
{
    private SpriteRenderer[] m_Renderers;
    private float m_StartAlpha = 0.4f;
    private float m_Speed = 2.0f;
    private bool m_DestroyOnEnd = true;

    private void Start()
    {
        m_Renderers = GetComponentsInChildren<SpriteRenderer>(true);
        Color col = new Color();

        foreach (SpriteRenderer rend in m_Renderers)
        {
            col = rend.color;
            col.a = m_StartAlpha;
            rend.color = col;
        }
    }

    private void Update()
    {
        Color col = new Color();

        foreach (SpriteRenderer rend in m_Renderers)
        {
            col = rend.color;
            col.a -= Time.deltaTime * m_Speed;
            rend.color = col;
        }

        // Only the last renderer's alpha is tested; all start equal and drop equally. With no
        // renderers, col keeps its zero default, so the object is destroyed on the first Update.
        if (col.a <= 0 && m_DestroyOnEnd)
            Destroy(gameObject);
    }
}
