using UnityEngine;

/// <summary>
/// Holds a game object field only; its Start and Update are empty.
/// </summary>
public class MemoryScene : MonoBehaviour
{
	GameObject currentGame;

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
