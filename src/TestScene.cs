using UnityEngine;

public class TestScene : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Logs on every frame.
		Debug.Log("MainMenu");

	}
}
