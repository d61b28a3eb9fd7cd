using UnityEngine;

/// <summary>
/// Only a component type. It defines no fields or logic.
/// </summary>
public class ScoreLimit : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
