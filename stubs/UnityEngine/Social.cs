// Stand-in for the Unity 4 engine API (UnityEngine): Social, a plain stand-in of the sign-in
// service. Nobody is signed in; every report is recorded and answered false.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>Stand-in only: the reports made, in order.</summary>
		public static readonly List<KeyValuePair<string, double>> reports = new List<KeyValuePair<string, double>>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reports.Add(new KeyValuePair<string, double>(achievementID, progress));
			if (callback != null) callback(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Only imported by the game; nothing in it is used.</summary>
	internal static class Namespace { }
}
