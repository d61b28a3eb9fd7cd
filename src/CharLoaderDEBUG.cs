/*
 * Lets a game scene run without the menu: when enabled and no CharLoader exists, it spawns four
 * players from the prefab; otherwise it removes its own GameObject. Its AddPlayer only records the
 * selection and initialises nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharLoaderDEBUG : MonoBehaviour
{
    public static CharLoaderDEBUG INSTANCE;

    public GameObject m_PrefabPlayer;
    public bool m_Use = true;
    List<PlayerToLoad> m_PlayersToLoad = new List<PlayerToLoad>();

    void Awake()
    {
        if (!m_Use)
        {
            return;
        }

        if (CharLoader.INSTANCE != null)
        {
            Destroy(gameObject);
        }
        else
        {
            INSTANCE = this;
            // i runs from 1 to 4, giving character IDs 0 to 3 and pad IDs 1 to 4; for example, i =
            // 2 gives character 1 on pad 2.
            for (int i = 1; i < 5; i++)
            {
                PlayerToLoad ptl = new PlayerToLoad();
                ptl.m_CharID = i - 1;
                ptl.m_PadID = i;
                Debug.Log("Instantiate debug player");
                GameObject goPlayerInstance = Instantiate(m_PrefabPlayer);
                goPlayerInstance.GetComponent<Player>().Init(ptl);
            }
        }
    }

    void Reset()
    {
        m_PlayersToLoad.Clear();
    }

    public void AddPlayer(PlayerSelector Ps)
    {
        if (Ps.m_SelectorLocator != null)
        {
            PlayerToLoad ptl = new PlayerToLoad();
            ptl.m_CharID = Ps.m_SelectorLocator.m_CharID;
            ptl.m_PadID = Ps.m_ID;
            m_PlayersToLoad.Add(ptl);
        }
    }
}
