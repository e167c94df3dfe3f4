// Stands in for Unity's services (web requests, ads, crash-report metadata, audio mixer): no network and no video here.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text => "";
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	// There is no network: every request ends at once with a network error.
	public class UnityWebRequest
	{
		public string url;
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			isNetworkError = true;
			error = "Cannot resolve destination host";
			return new UnityWebRequestAsyncOperation { done = true, progressValue = 1f };
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public interface IUnityAdsListener
	{
		void OnUnityAdsReady(string placementId);
		void OnUnityAdsDidError(string message);
		void OnUnityAdsDidStart(string placementId);
		void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
	}

	// Plays no video: Show reports the start and a finished view to the listeners at once.
	public static class Advertisement
	{
		static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
		public static bool isInitialized { get; private set; }
		/// <summary>
		/// Both arguments are ignored here and initialization finishes at once, whereas Unity's
		/// Initialize contacts the ads service and completes later.
		/// </summary>
		public static void Initialize(string gameId, bool testMode = false) { isInitialized = true; }
		public static void AddListener(IUnityAdsListener listener) { listeners.Add(listener); }
		public static void RemoveListener(IUnityAdsListener listener) { listeners.Remove(listener); }
		internal static void Reset() { listeners.Clear(); }
		/// <summary>
		/// Any placement counts as ready once Initialize has run, unlike Unity, where IsReady
		/// depends on an ad having loaded for that placement.
		/// </summary>
		public static bool IsReady(string placementId) { return isInitialized; }
		public static void Show(string placementId)
		{
			foreach (var l in listeners.ToArray()) l.OnUnityAdsDidStart(placementId);
			foreach (var l in listeners.ToArray()) l.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
		}
	}
}

namespace UnityEngine.CrashReportHandler
{
	public static class CrashReportHandler
	{
		static readonly Dictionary<string, string> metadata = new Dictionary<string, string>();
		public static void SetUserMetadata(string key, string value) { metadata[key] = value; }
		public static string GetUserMetadata(string key) { string v; return metadata.TryGetValue(key, out v) ? v : null; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object { }
}
