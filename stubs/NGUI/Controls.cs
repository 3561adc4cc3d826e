// Stand-in for the NGUI library: buttons, toggles, sliders, popup lists and scroll views.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public State state { get; private set; }

	public void SetState(State state, bool instant) { this.state = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;

	/// <summary>Enabled and its collider on; setting it switches the collider.</summary>
	public bool isEnabled
	{
		get { return enabled && (collider == null || collider.enabled); }
		set
		{
			if (collider != null)
				collider.enabled = value;
			else
				enabled = value;
		}
	}

	private void OnClick()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	[SerializeField]
	private bool _value;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public bool value
	{
		get { return _value; }
		set
		{
			if (_value == value)
				return;
			_value = value;
			EventDelegate.Execute(onChange);
		}
	}

	private void OnClick()
	{
		if (enabled)
			value = !value;
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField]
	private float _value;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return _value; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (_value == clamped)
				return;
			_value = clamped;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar { }

/// <summary>
/// Choosing an item sends it to the receiver's function, as the old NGUI popup did.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	[SerializeField]
	private string _value;

	public string value
	{
		get { return _value; }
		set
		{
			_value = value;
			if (eventReceiver != null)
				eventReceiver.SendMessage(functionName, value);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Moves the view and shifts its panel's clip offset the other way.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
	}
}
