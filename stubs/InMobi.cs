// Stands in for the InMobi Android plugin for Unity: no network; calls write a log line, an interstitial is loaded at
// once, and load and show raise their events.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum IMErrorCode { }
public enum InMobiAdSize { Size_320X50, Size_468X60 }
public enum InMobiAdPosition { TopCenter, BottomCenter }

public static class InMobiAndroidManager {
	public static Action<Dictionary<String, System.Object>> onBannerInteractionEvent, onInterstitialInteractionEvent;
	public static Action<IMErrorCode> onBannerRequestFailedEvent, onInterstitialFailedEvent;
	public static Action onBannerRequestSucceededEvent, onDismissBannerScreenEvent, onDismissInterstitialScreenEvent,
		onInterstitialLoadedEvent, onLeaveApplicationEvent, onShowBannerScreenEvent, onShowInterstitialScreenEvent;
}

public static class InMobiAndroid {
	static bool interstitialReady;

	public static void initialize(string appId) {
		interstitialReady = false;
		Debug.Log("InMobi: initialized with " + appId);
	}

	/// <summary>
	/// Raises the success event at once, with no request; the plugin raises it only after a banner
	/// ad has loaded.
	/// </summary>
	public static void createBanner(InMobiAdPosition position, string appId, InMobiAdSize size, int refreshInterval) {
		Debug.Log("InMobi: banner " + size + " at " + position + " for " + appId + ", refreshed every " + refreshInterval + " s");
		raise(InMobiAndroidManager.onBannerRequestSucceededEvent);
	}

	public static void destroyBanner() { Debug.Log("InMobi: banner destroyed"); }

	public static void loadInterstitial(string appId) {
		interstitialReady = true;
		Debug.Log("InMobi: interstitial loaded for " + appId);
		raise(InMobiAndroidManager.onInterstitialLoadedEvent);
	}

	public static string getInterstitialState() { return interstitialReady ? "READY" : "INIT"; }

	public static void showInterstitial() {
		interstitialReady = false;
		Debug.Log("InMobi: interstitial shown");
		raise(InMobiAndroidManager.onShowInterstitialScreenEvent);
		raise(InMobiAndroidManager.onDismissInterstitialScreenEvent);
	}

	static void raise(Action e) { if (e != null) e(); }
}
