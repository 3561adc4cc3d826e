using UnityEngine;

[AddComponentMenu("RogueRats/Table")]
public class Table : MonoBehaviour
{
	public AudioClip TapClip;	
	
	void Start()
	{	
		
	}
	
	/// <summary>
	/// Plays the audio file.
	/// </summary>
	/// <param name="clipFile">Audio file to be played.</param>
	/// <seealso cref="AudioClip"/>
	private void PlayAudio(AudioClip clipFile)
	{
		audio.Stop();
		audio.clip = clipFile;
		audio.Play();
	}
	
	private void OnTap(TapGesture gesture)
	{
		if (TapClip != null)
		{
			// The sound is looked up by clip name, so MasterAudio must have a sound with that
			// name.
			MasterAudio.PlaySound(TapClip.name);
		}
	}
	
}
