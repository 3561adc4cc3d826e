// Stand-in for the Unity engine: time, application, screen, input, logging, GUI and gizmo records.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float frameDelta;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.InFixedStep ? fixedDeltaTime : frameDelta; } }
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// The scene is built at the start of the next frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			if (Engine.HasScene(index))
				Engine.RequestLevel(index);
			else
				Debug.Log("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.Quitting = true;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Input
	{
		private static readonly HashSet<string> _down = new HashSet<string>();

		/// <summary>The host presses a key; it reads as down for the next frame.</summary>
		public static void PressKey(string name) { _down.Add(name); }
		public static bool GetKeyDown(string name) { return name != null && _down.Contains(name); }
		internal static void Release() { _down.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class GUIStyle { }

	/// <summary>What OnGUI drew in the last frame.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		/// <summary>Each scrollbar drawn, with the size of its thumb kept within its range.</summary>
		public static readonly List<(Rect position, float size, Color color)> Scrollbars = new List<(Rect, float, Color)>();

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			Scrollbars.Add((position, Math.Max(0f, Math.Min(rightValue - leftValue, size)), color));
			return value;
		}
	}

	/// <summary>What the selected object's gizmos drew in the last frame.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static readonly List<(Vector3 center, float radius, Color color)> Spheres = new List<(Vector3, float, Color)>();

		public static void DrawSphere(Vector3 center, float radius) { Spheres.Add((center, radius, color)); }
	}

	public static class Handheld
	{
		public static readonly List<string> Movies = new List<string>();

		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Movies.Add(path);
		}
	}

	public static class Resources
	{
		/// <summary>A blank placeholder texture named as asked.</summary>
		public static Object Load(string path) { return new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = path }; }

		public static void UnloadAsset(Object assetToUnload) { assetToUnload.destroyed = true; }
	}
}
