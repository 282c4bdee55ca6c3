// Stand-in for the AdColony plugin: no ad service is reached; a rewarded video counts as watched.
using UnityEngine;

public static class AdColony
{
	public delegate void AdColonyV4VCResultDelegate(bool success, string name, int amount);

	public static AdColonyV4VCResultDelegate OnV4VCResult;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Debug.Log("[AdColony] configured " + appVersion + " " + appId + " zones " + string.Join(",", zoneIds));
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		Debug.Log("[AdColony] rewarded video watched: " + zoneId);
		if (OnV4VCResult != null) OnV4VCResult(true, "", 0);
		return true;
	}
}
