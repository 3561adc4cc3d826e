using UnityEngine;

/// <summary>
/// The MP3 player that drives the rats mad: its music plays when it is set down, and StopMP3 puts out
/// its effect.
/// </summary>
public class MP3 : MonoBehaviour {

	public GameObject Effect;
	public AudioClip MusicClip;

	void Start() {
		MasterAudio.PlaySound(MusicClip.name);
	}

	public void StopMP3() {
		Effect.SetActive(false);
	}
}
