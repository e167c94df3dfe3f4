/*
 * Wraps the ad service. Initialize registers this instance as listener, and Show remembers a
 * callback per placement id before showing. OnUnityAdsDidFinish then decides whether to run and
 * drop that callback. Finished views of the three known placements are counted in
 * Settings.Data.Ads[1] and saved. A skipped or failed "video" still runs its callback, while the
 * rewarded placements do not.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Advertisements;

namespace Politics
{
	public class _Ads: IUnityAdsListener
	{
		internal static Dictionary<string, Action> Ads = new Dictionary<string, Action>();

		internal void Initialize()
		{
			Advertisement.AddListener(this);
			Advertisement.Initialize("ADS_GAME_ID");
		}
		internal static void Show(string id, Action action)
		{
			// Indexer assignment replaces any callback left by an earlier show of the same
			// placement, such as a skipped rewarded video whose callback was never removed.
			Ads[id] = action;
			Advertisement.Show(id);
		}
		public void OnUnityAdsReady(string placementId)
		{
			return;
		}
		public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
		{
			if(showResult == ShowResult.Finished)
			{
				switch(placementId)
				{
					case "rewardedVideo":
					case "rewardedVideo2":	Settings.Data.Ads[1]++; Settings.Save(); Ads[placementId](); Ads.Remove(placementId); break;
					case "video": 			Settings.Data.Ads[1]++; Settings.Save(); Ads[placementId](); Ads.Remove(placementId); break;
				}
			}
			else if(showResult == ShowResult.Skipped)
			{
				switch(placementId)
				{
					case "rewardedVideo":
					case "rewardedVideo2":	break;
					case "video": 			Ads[placementId](); Ads.Remove(placementId); break;
				}
			}
			else if(showResult == ShowResult.Failed)
			{
				switch(placementId)
				{
					case "rewardedVideo":
					case "rewardedVideo2":	break;
					case "video": 			Ads[placementId](); Ads.Remove(placementId); break;
				}
			}
		}
		public void OnUnityAdsDidError(string message) {}
		public void OnUnityAdsDidStart(string placementId) {}
	}
}
