// Stands in for the Chartboost Unity SDK: no network; caching makes an ad available at once, showing one writes a log
// line and raises the events the SDK raises after a user watched it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	/// <summary>
	/// Both error enums are empty in this stub, while the SDK's enums name the load and click
	/// errors.
	/// </summary>
	public enum CBImpressionError { }
	public enum CBClickError { }

	/// <summary>
	/// Each setter here has an empty body and keeps nothing; the SDK stores these IDs for starting
	/// up.
	/// </summary>
	public class CBSettings {
		public static readonly CBSettings Instance = new CBSettings();
		public void SetIOSAppId(string id) { }
		public void SetIOSAppSecret(string secret) { }
		public void SetAndroidAppId(string id) { }
		public void SetAndroidAppSecret(string secret) { }
		public void SetAmazonAppId(string id) { }
		public void SetAmazonAppSecret(string secret) { }
		public void SetAndroidPlatformIndex(int index) { }
	}

	public class Chartboost : MonoBehaviour {
		public static Action<CBLocation> didCacheInterstitial, didDisplayInterstitial, didDismissInterstitial, didCloseInterstitial,
			didClickInterstitial, didDismissMoreApps, didCloseMoreApps, didClickMoreApps, didCacheMoreApps, didDisplayMoreApps,
			didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo,
			didCacheInPlay;
		public static Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps,
			didFailToLoadRewardedVideo, didFailToLoadInPlay;
		public static Action<CBLocation, CBClickError> didFailToRecordClick;
		public static Action<CBLocation, int> didCompleteRewardedVideo;
		public static Action didPauseClickForConfirmation;

		/// <summary>
		/// A fixed reward of 1 is passed on completion here; the SDK passes the reward set for the
		/// location on its dashboard.
		/// </summary>
		const int REWARD = 1;
		static readonly HashSet<string> cached = new HashSet<string>();

		// the SDK starts afresh with its object
		public Chartboost() { cached.Clear(); }

		public static void WTF() { }
		public static void setAutoCacheAds(bool autoCache) { }

		public static bool hasInterstitial(CBLocation location) { return cached.Contains("interstitial " + location); }
		public static void cacheInterstitial(CBLocation location) { cache("interstitial ", location, didCacheInterstitial); }
		public static void showInterstitial(CBLocation location) {
			show("interstitial ", location, didDisplayInterstitial);
			raise(didDismissInterstitial, location);
			raise(didCloseInterstitial, location);
		}

		public static bool hasRewardedVideo(CBLocation location) { return cached.Contains("rewarded video " + location); }
		public static void cacheRewardedVideo(CBLocation location) { cache("rewarded video ", location, didCacheRewardedVideo); }
		public static void showRewardedVideo(CBLocation location) {
			show("rewarded video ", location, didDisplayRewardedVideo);
			if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, REWARD);
			raise(didDismissRewardedVideo, location);
			raise(didCloseRewardedVideo, location);
		}

		static void cache(string ad, CBLocation location, Action<CBLocation> didCache) {
			cached.Add(ad + location);
			raise(didCache, location);
		}

		static void show(string ad, CBLocation location, Action<CBLocation> didDisplay) {
			cached.Remove(ad + location);
			Debug.Log("Chartboost: " + ad + "shown at " + location);
			raise(didDisplay, location);
		}

		static void raise(Action<CBLocation> e, CBLocation location) { if (e != null) e(location); }
	}
}
