// Stand-in for the Unity Analytics service (namespace UnityEngine.Analytics): a custom event is
// printed with its values and accepted.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder line = new StringBuilder("Analytics event " + customEventName + ":");
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> pair in eventData)
				{
					line.Append(" " + pair.Key + "=" + pair.Value);
				}
			}
			Debug.Log(line.ToString());
			return AnalyticsResult.Ok;
		}
	}
}
