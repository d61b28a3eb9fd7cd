using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    /// <summary>
    /// Null means the point is free; BonusSpawner sets it to the spawned bonus.
    /// </summary>
    public Object mAttached;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
