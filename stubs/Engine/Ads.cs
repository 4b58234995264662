// Stand-in for the i-mobile, AdGeneration and social-share native plug-ins: only the members this game's scripts call.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	static List<string> observers = new List<string>();

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) { }

	public static void addObserver(string objectName)
	{
		if (!observers.Contains(objectName))
			observers.Add(objectName);
	}

	public static void start(string spotId)
	{
		Send("imobileSdkAdsSpotDidReady", spotId);
	}

	/// <summary>
	/// No ad appears; the show and close callbacks are queued together, whereas the native plug-in
	/// sends close only when the user dismisses the ad.
	/// </summary>
	public static void show(string spotId)
	{
		Debug.Log("[ad] imobile show " + spotId);
		Send("imobileSdkAdsSpotDidShow", spotId);
		Send("imobileSdkAdsSpotDidClose", spotId);
	}

	// Native callbacks arrive by name on a later frame.
	static void Send(string method, string spotId)
	{
		foreach (string name in observers)
		{
			string observer = name;
			Player.posted.Enqueue(() => {
				GameObject go = GameObject.Find(observer);
				if (go != null)
					go.SendMessage(method, spotId);
			});
		}
	}
}

public static class ADGUnitySDK
{
	public static string IOSLocationID;
	public static string AndroidLocationID;
	public static string AdType;
	public static float X;
	public static float Y;
	public static string Horizontal;
	public static string Vertical;
	public static int[] Margin;
	public static string MessageObjName;
	public static bool IsIOSEasyPosition;
}

public static class ADGUnitySDK_i
{
	public static string IOSInterLocationID;
	public static string AndroidInterLocationID;
	public static int BackgroundType;
	public static int CloseButtonType;
	public static int Span;
	public static bool IsPercentage;
	public static bool IsPreventAccidentClick;
	public static string MessageObjName;

	static bool loaded;

	public static void initInterADG() { }

	public static void loadInterADG() { loaded = true; }

	public static bool canCallADG() { return loaded; }

	public static void showInterADG() { Debug.Log("[ad] adg interstitial"); }
}

public static class SocialConnector
{
	public static void Share(string text, string url, string image)
	{
		Debug.Log("[share] " + text + " " + url);
	}
}
