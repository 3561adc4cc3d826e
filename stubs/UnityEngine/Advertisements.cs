// Stand-in for the Unity engine's ad service: always ready, and an ad "finishes" as soon as it is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>The zones shown, in order.</summary>
		public static readonly List<string> Shown = new List<string>();

		public static bool isReady(string zoneId) { return true; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Shown.Add(zoneId);
			if (options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
