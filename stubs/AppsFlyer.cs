// Stand-in for the AppsFlyer analytics SDK: it prints its start and each tracked event with its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	static string appId;

	public static void setIsDebug(bool isDebug) { }

	public static void setAppID(string id) => appId = id;

	public static void init(string devKey) => Debug.Log("AppsFlyer: initialised " + appId);

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
		Debug.Log("AppsFlyer: " + eventName + " " + string.Join(", ", eventValues.Select(v => v.Key + "=" + v.Value)));
}
