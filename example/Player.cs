using UnityEngine;

/// <summary>
/// The player's input as the engine delivers it: clicks on the interface, taps and swipes on the table.
/// </summary>
public static class Player
{
	/// <summary>
	/// Clicks an object the way the interface finds it: only while it is shown and its collider is on.
	/// </summary>
	public static bool Click(Component target)
	{
		GameObject go = target.gameObject;
		if (!go.activeInHierarchy || (go.collider != null && !go.collider.enabled))
			return false;
		go.SendMessage("OnClick");
		return true;
	}

	public static void Tap(Vector3 world)
	{
		FingerGestures.Tap(Camera.main.WorldToScreenPoint(world));
	}

	public static void Swipe(Vector3 world, FingerGestures.SwipeDirection direction)
	{
		FingerGestures.Swipe(Camera.main.WorldToScreenPoint(world), direction, 800f);
	}
}
