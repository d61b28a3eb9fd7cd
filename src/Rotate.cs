/*
 * Spins its transform by m_Speed degrees per second about each axis. Absolute values are used, so
 * only m_IsReverse sets the direction: a z speed of -90 still turns +90 per second unless
 * reversed.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 m_Speed;
    public bool m_IsReverse;

    // Update is called once per frame
    void Update()
    {
        if (!m_IsReverse)
            transform.Rotate(Time.deltaTime * new Vector3(Mathf.Abs(m_Speed.x), Mathf.Abs(m_Speed.y), Mathf.Abs(m_Speed.z)));
        else
            transform.Rotate(Time.deltaTime * new Vector3((-Mathf.Abs(m_Speed.x)), (-Mathf.Abs(m_Speed.y)), (-Mathf.Abs(m_Speed.z))));
    }
}
