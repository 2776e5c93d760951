// Stand-in for the ad network and analytics services: not rebuilt here. No ad is ever loaded, so
// every IsShow* call answers false; each call is printed.
using System;

public static class UserAdvertise
{
	public static bool inited;

	public static void Init() { inited = true; Console.WriteLine("[ads] init: no ad network here"); }

	static bool NotLoaded(string what) { Console.WriteLine("[ads] " + what + " loaded? no"); return false; }
	public static bool IsShowFullScreenAd() { return NotLoaded("full-screen ad"); }
	public static bool IsShowRewardedVideo() { return NotLoaded("rewarded video"); }
	public static bool IsShowVideo() { return NotLoaded("video"); }

	public static void ShowFullScreenAd() { Console.WriteLine("[ads] full-screen ad: none loaded"); }
	public static void ShowRewardedVideo() { Console.WriteLine("[ads] rewarded video: none loaded"); }
	public static void ShowVideo() { Console.WriteLine("[ads] video: none loaded"); }
}

public static class UserAnalytics
{
	public static void PushMessageSent(string message) { Console.WriteLine("[analytics] " + message); }
}
