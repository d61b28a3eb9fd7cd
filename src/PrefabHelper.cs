/*
 * Holds a lightning prefab reachable through the static INSTANCE set in Awake; if several exist,
 * the last to wake is the one kept.
 */
using UnityEngine;

public class PrefabHelper : MonoBehaviour
{
    public static PrefabHelper INSTANCE;

    public GameObject m_PrefabLightning;

    private void Awake()
    {
        INSTANCE = this;
    }
}
