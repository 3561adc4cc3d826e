using UnityEngine;

/// <summary>
/// The RMP blast: its sound plays when it goes off, and StopRMP puts out its effect.
/// </summary>
public class RMP : MonoBehaviour {

	public GameObject Effect;
	public AudioClip ExplosionClip;

	void Start() {
		MasterAudio.PlaySound(ExplosionClip.name);
	}

	public void StopRMP() {
		Effect.SetActive(false);
	}
}
