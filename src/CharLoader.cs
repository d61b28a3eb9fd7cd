/*
 * Turns locked menu selections into initialised players: AddPlayer pairs a selector's character
 * with its pad and initialises the matching Player, then DisablePlayerUseless removes every Player
 * left uninitialised, so it must run after all AddPlayer calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharLoader : MonoBehaviour
{
    public static CharLoader INSTANCE;

    public GameObject m_PrefabPlayer;
    List<PlayerToLoad> m_PlayersToLoad = new List<PlayerToLoad>();

    void Awake()
    {
        INSTANCE = this;
    }

    void Reset()
    {
        m_PlayersToLoad.Clear();
    }

    public void AddPlayer(PlayerSelector Ps)
    {
        // Selectors without a locator are skipped.
        if (Ps.m_SelectorLocator != null)
        {
            PlayerToLoad ptl = new PlayerToLoad();
            ptl.m_CharID = Ps.m_SelectorLocator.m_CharID;
            ptl.m_PadID = Ps.m_ID;
            Player player = Player.GetPlayer(ptl.m_CharID);
            player.Init(ptl);
            m_PlayersToLoad.Add(ptl);
        }
    }

    public void DisablePlayerUseless()
    {
        foreach (var p in Player.m_PlayersList)
        {
            if (!p.m_IsInit)
            {
                p.DestroyFromGame();
            }
        }
    }
}
