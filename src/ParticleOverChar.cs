/*
 * Moves this particle system's renderer into the OVER_PLAYER sorting layer on start.
 */
using UnityEngine;

public class ParticleOverChar : MonoBehaviour {
	
	void Start () {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "OVER_PLAYER";
    }
}
