/*
 * Declares an empty MonoBehaviour type with no fields or behaviour.
 */
using UnityEngine;

public class BaseCollectible : MonoBehaviour {
}
