using UnityEngine;

/// <summary>
/// A slider that runs from one value to another over a time, such as the time left to place a trap.
/// </summary>
public class LoadingSlider : MonoBehaviour {

	public UISlider Slider;

	private float _from;
	private float _to;
	private float _duration;
	private float _elapsed;

	public void ShowSlider(float from, float to, float seconds) {
		_from = from;
		_to = to;
		_duration = seconds;
		_elapsed = 0f;
		Slider.value = from;
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	void Update() {
		_elapsed += Time.deltaTime;
		Slider.value = Mathf.Lerp(_from, _to, _duration > 0f ? _elapsed / _duration : 1f);
	}
}
