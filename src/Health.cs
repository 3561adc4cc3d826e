using UnityEngine;

/// <summary>
/// The damage label a hit rat shows, rising from the rat.
/// </summary>
public class Health : MonoBehaviour {

	public UILabel Label;
	public TweenPosition Tween;

	public void SetHealth(int damage) {
		Label.text = "-" + damage;
	}

	public void PlayTweenPosition(Vector3 from, Vector3 to) {
		Tween.from = from;
		Tween.to = to;
		Tween.ResetToBeginning();
		Tween.Play();
	}
}
