/*
 * Handles trigger contact with an empty body, so touching it has no effect.
 */
using UnityEngine;


public class KeyCollectible : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
    }
}
