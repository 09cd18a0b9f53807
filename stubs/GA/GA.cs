// Stand-in for the GameAnalytics client, a service: records each design event in order and
// writes it to the log; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static List<string> events = new List<string>();

			public static void NewEvent (string eventName)
			{
				events.Add(eventName);
				Debug.Log("GA " + eventName);
			}

			public static void NewEvent (string eventName, Vector3 position)
			{
				NewEvent(eventName + " " + position);
			}
		}
	}
}
