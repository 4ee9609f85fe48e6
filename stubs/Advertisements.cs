// Stand-in for the Unity Ads SDK: ready once initialised; Show logs and ends Finished through the callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static bool isSupported { get { return true; } }

		public static bool isReady(string placementId = null)
		{
			return initialized;
		}

		public static void Initialize(string appId, bool testMode = false)
		{
			Debug.Log("Advertisement.Initialize " + appId + " test=" + testMode);
			initialized = true;
		}

		/// <summary>
		/// Answers Finished at once and shows no ad, whereas Unity Ads calls back only after the ad
		/// closes.
		/// </summary>
		public static void Show(string placementId = null, ShowOptions options = null)
		{
			ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("Advertisement.Show " + placementId + " -> " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
