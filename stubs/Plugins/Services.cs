// Stand-ins for the Flurry analytics and the social share plugins: nothing is sent, each call is
// printed.
using System.Collections;
using System.Linq;
using UnityEngine;

public static class FlurryManager
{
	public static void logEvent(string eventName) { Debug.Log("[Flurry] " + eventName); }

	public static void logEvent(string eventName, Hashtable parameters)
	{
		Debug.Log("[Flurry] " + eventName + " " + string.Join(", ", parameters.Keys.Cast<object>().Select(k => k + "=" + parameters[k])));
	}
}

public static class SocialConnector
{
	public static void Share(string text) { Debug.Log("[Share] " + text); }
}
