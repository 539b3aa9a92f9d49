/*
 * Tests the three ad-network adapters, each built from the shipped config, optionally edited,
 * after the host is cleared. Networks returns them in a fixed order, Chartboost, InMobi, RevMob,
 * with null in the place of an adapter the config leaves unbuilt. The tests then drive each
 * adapter's banner, interstitial and rewarded-video functions and read the stubs' log lines.
 */
using System;
using System.Text.Json.Nodes;
using ChartboostSDK;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELLib;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;
using Xunit;
using static Play;

// Job 13, the ad-network adapters, each built from the shipped config as the ads provider builds them.
public class AdNetworkTests {
	static IAdNetworkProvider[] Networks(Action<JsonNode> config = null) {
		Host.Clear();
		var c = new LORVARELConfig(Json(config));
		Option<IAdNetworkProvider>[] all = null;
		// Building runs inside Capture, so the stubs' start-up log lines stay out of the test
		// output.
		Capture(() => all = new[] { ChartboostAdNet.apply(c), InMobiAdNet.apply(c), RevMobAdNet.apply(c) });
		return Array.ConvertAll(all, n => n.orNull());
	}

	[Fact]
	public void EachNetworkServesItsBannersAndInterstitials() {
		var networks = Networks();
		foreach (var network in networks) {
			var fns = network.interstitialFns.orNull();
			var shown = false;
			Assert.Contains("shown", Capture(() => { fns.refresh(); shown = fns.show(); }));
			Assert.True(shown);
		}
		Assert.Contains("InMobi: banner Size_468X60 at TopCenter", Capture(() => networks[1].bannerFns.orNull().show(LORVARELConfig.Banner.Type.Top)));
		// A bottom banner on the default 800 by 480 screen sits at y = 480 - 60 = 420 and spans
		// the full width of 800.
		Assert.Contains("RevMob: banner at BOTTOM_CENTER (0, 420, 800, 60)", Capture(() => networks[2].bannerFns.orNull().show(LORVARELConfig.Banner.Type.Bottom)));
	}

	[Fact]
	public void NetworkOffForEveryAdTypeIsNotBuilt() {
		Assert.Equal(new IAdNetworkProvider[3], Networks(c => {
			foreach (var type in new[] { "banners", "interstitials", "incentivized" })
				foreach (var net in new[] { "chartboost", "inmobi", "revmob" }) c["ads"][type][net] = false;
		}));
		// In the editor RevMob is not built even with the shipped config; the finally restores
		// player mode for later tests.
		Application.isEditor = true;
		try {
			Assert.Null(Networks()[2]);
		} finally {
			Application.isEditor = false;
		}
	}

	[Fact]
	public void InterstitialIsShownOnlyWhenLoaded() {
		foreach (var network in Networks()) {
			var shown = true;
			Assert.Equal("", Capture(() => shown = network.interstitialFns.orNull().show()));
			Assert.False(shown);
		}
	}

	[Fact]
	public void ChartboostRewardedVideoCompletesItsFuture() {
		var fns = Networks()[0].incentivizedFns.orNull();
		// The first show gives no future; the next one gives a future that completes with true,
		// because the stub's show raises didCompleteRewardedVideo.
		Assert.False(fns.show().isDefined);
		var watched = false;
		Capture(() => fns.show().each(f => f.onSuccess(w => watched = w)));
		Assert.True(watched);
		// closed before the end: no completion; failing to show: neither completion nor dismissal
		var complete = Chartboost.didCompleteRewardedVideo;
		var dismiss = Chartboost.didDismissRewardedVideo;
		foreach (var fails in new[] { false, true }) {
			var result = F.none<bool>();
			fns.check();
			// Handlers are cleared for one pass and restored after it, so the adapter's own
			// handlers serve the next pass; default is the only value the empty error enum offers.
			Chartboost.didCompleteRewardedVideo = null;
			if (fails) Chartboost.didDismissRewardedVideo = null;
			Capture(() => fns.show().each(f => f.onSuccess(w => result = F.some(w))));
			if (fails) Chartboost.didFailToLoadRewardedVideo(CBLocation.Default, default);
			Chartboost.didCompleteRewardedVideo = complete;
			Chartboost.didDismissRewardedVideo = dismiss;
			Assert.Equal(F.some(false), result);
		}
	}

	[Fact]
	public void InMobiBannerSizeFollowsOrientation() {
		var banner = Networks()[1].bannerFns.orNull();
		// 480 by 800 is a portrait screen, and there the banner shrinks to 320x50.
		Screen.width = 480;
		Screen.height = 800;
		try {
			Assert.Contains("Size_320X50", Capture(() => banner.show(LORVARELConfig.Banner.Type.Bottom)));
		} finally {
			Screen.width = 800;
			Screen.height = 480;
		}
	}

	[Fact]
	public void UnknownBannerTypeIsRefused() {
		var networks = Networks();
		var unknown = (LORVARELConfig.Banner.Type)2;
		// InMobi and RevMob reject an unlisted banner type with different exceptions.
		Assert.Throws<IllegalStateException>(() => networks[1].bannerFns.orNull().show(unknown));
		Assert.Throws<ArgumentException>(() => networks[2].bannerFns.orNull().show(unknown));
	}
}
