/*
 * Instantiates the display prefab at a player's character index and links it to that player.
 */
using UnityEngine;

public class ManagerPlayerDisplay : MonoBehaviour
{
    public static ManagerPlayerDisplay INSTANCE;
    public GameObject[] m_PlayerDisplay;

    void Awake()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
        }
        else if (gameObject.name == "CHAR_LOADER_DEBUG")
        {
            Destroy(gameObject);
        }
    }

    public void InitPlayerDisplay(Player player, int charId)
    {
        GameObject display = Instantiate(m_PlayerDisplay[charId]);
        player.mDisplayController = display.GetComponent<PlayerDisplay>();
        player.mDisplayController.Init(player);
    }
}
