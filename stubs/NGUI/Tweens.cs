// Stand-in for the NGUI library: tweens that play while enabled and run onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	private float _factor;

	public void ResetToBeginning()
	{
		_factor = 0f;
		Sample(0f);
	}

	public void Play() { enabled = true; }

	/// <summary>
	/// Plays once, linearly, with no delay, curve, loop or ping-pong style, unlike NGUI's tweener,
	/// which has all of these.
	/// </summary>
	private void Update()
	{
		_factor = duration > 0f ? Mathf.Clamp01(_factor + Time.deltaTime / duration) : 1f;
		Sample(_factor);
		if (_factor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	protected override void Sample(float factor) { GetComponent<UIWidget>().color = Color.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
