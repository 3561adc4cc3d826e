// Stand-in for the FingerGestures library: taps and swipes the host makes at screen points.
using UnityEngine;

public class TapGesture
{
	public Vector2 Position;
	public GameObject Selection;
}

public class SwipeGesture
{
	public FingerGestures.SwipeDirection Direction;
	public Vector2 Position;
	public GameObject Selection;
}

/// <summary>Sends OnTap to its own object, or to the selection when SendToSelection is set.</summary>
public class TapRecognizer : MonoBehaviour
{
	public bool SendToSelection;
}

/// <summary>Sends OnSwipe to its own object, or to the selection when SendToSelection is set.</summary>
public class SwipeRecognizer : MonoBehaviour
{
	public bool SendToSelection;
}

/// <summary>
/// The selection of a gesture is the object a ray from the main camera hits at its screen point.
/// </summary>
public static class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down }

	public delegate void SwipeEventHandler(Vector2 startPos, SwipeDirection direction, float velocity);

	public static event SwipeEventHandler OnSwipe;

	public static void Tap(Vector2 position)
	{
		TapGesture gesture = new TapGesture { Position = position, Selection = Select(position) };
		foreach (TapRecognizer recognizer in Recognizers<TapRecognizer>())
			Send(recognizer, recognizer.SendToSelection, "OnTap", gesture, gesture.Selection);
	}

	public static void Swipe(Vector2 startPos, SwipeDirection direction, float velocity)
	{
		if (OnSwipe != null)
			OnSwipe(startPos, direction, velocity);
		SwipeGesture gesture = new SwipeGesture { Direction = direction, Position = startPos, Selection = Select(startPos) };
		foreach (SwipeRecognizer recognizer in Recognizers<SwipeRecognizer>())
			Send(recognizer, recognizer.SendToSelection, "OnSwipe", gesture, gesture.Selection);
	}

	private static GameObject Select(Vector2 position)
	{
		RaycastHit hit;
		Camera camera = Camera.main;
		return camera != null && Physics.Raycast(camera.ScreenPointToRay(position), out hit, float.PositiveInfinity) ? hit.collider.gameObject : null;
	}

	private static System.Collections.Generic.List<T> Recognizers<T>() where T : MonoBehaviour
	{
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		foreach (GameObject go in Engine.Objects.ToArray())
		{
			T recognizer = go.GetComponent<T>();
			if (recognizer != null && recognizer.enabled && go.activeInHierarchy)
				list.Add(recognizer);
		}
		return list;
	}

	private static void Send(MonoBehaviour recognizer, bool toSelection, string message, object gesture, GameObject selection)
	{
		GameObject target = toSelection ? selection : recognizer.gameObject;
		if (target != null)
			target.SendMessage(message, gesture);
	}
}
