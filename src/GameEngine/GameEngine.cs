/*
 * Holds the build configuration and tags URLs for tracking. MakeAffiliateLink appends utm_source
 * from the app name and utm_campaign from location, starting with & if the URL already has a
 * query. A null or empty URL is returned unchanged.
 */
using System;
using UnityEngine;

public class GameEngine : MonoBehaviour
{
	public static GameEngineBuildConfiguration buildConfiguration = new GameEngineBuildConfiguration(false, "Skate");

	public string location = "Menu";

	public string MakeAffiliateLink(string url)
	{
		if (string.IsNullOrEmpty(url))
			return url;
		string separator = url.Contains("?") ? "&" : "?";
		return url + separator + "utm_source=" + Uri.EscapeDataString(buildConfiguration.appName) + "&utm_campaign=" + Uri.EscapeDataString(location ?? "");
	}
}
