// Stand-in for the analytics service MyAnalytics reports to: each event is kept in Events and logged; nothing is sent.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Analytics
{
	public static class AnalyticsService
	{
		// Every event so far, as "name key=value ...".
		public static readonly List<string> Events = new List<string>();

		// parameters: names and values in turn.
		public static void LogEvent(string eventName, params object[] parameters)
		{
			StringBuilder line = new StringBuilder(eventName);
			for (int i = 0; i + 1 < parameters.Length; i += 2)
			{
				line.Append(' ').Append(parameters[i]).Append('=').Append(parameters[i + 1]);
			}
			Events.Add(line.ToString());
			Debug.Log("[Analytics] " + line);
		}
	}
}
