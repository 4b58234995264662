// Stand-in for UnityEngine.Advertisements (Unity Ads): plain, ready after Initialize, every ad "finishes".
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode = false)
		{
			initialized = true;
		}

		public static bool isReady()
		{
			return initialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("[ad] unity " + placementId);
			// Reports Finished at once; Unity Ads reports once the ad closes.
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
