/*
 * Quits the application whenever Escape is pressed on any frame.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	}
}
