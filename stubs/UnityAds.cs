// Stand-in for Unity Ads. There is no ad service here: a show prints the video and reports it
// finished, unless a test has set the result of the next show.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static ShowResult nextResult = ShowResult.Finished;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Debug.Log("Unity Ads initialized " + gameId);
		}

		public static bool IsReady(string placementId) => initialized;

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = nextResult;
			nextResult = ShowResult.Finished;
			Debug.Log("Unity Ads video " + placementId + ": " + result);
			options.resultCallback(result);
		}
	}
}
