using UnityEngine;

/// <summary>
/// Class to destroy gameobject after a given time in seconds.
/// Attach to gameobject to be detroyed.
/// </summary>
public class TimedDestroy : MonoBehaviour {
	
	public float time;
	
	void Start()
	{
		// time is in seconds; with 0 the object is destroyed after the current frame.
		Destroy(gameObject, time);
	}
}
