/*
 * Configures the Chartboost SDK from game config and exposes its interstitials and rewarded videos
 * as provider delegates, or returns nothing when both are disabled. apply sets credentials,
 * creates the SDK object, turns auto-caching off and subscribes event handlers; the delegates then
 * request caching on demand and show from the default location. SDK events feed state back: a flag
 * tracks whether an interstitial is cached, a reactive value marks an interstitial on screen, and
 * a pending future receives the outcome of the current rewarded video.
 */
using System;
using ChartboostSDK;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;

namespace com.beltelor.LORVARELGame.AdNetworks {
  class ChartboostAdNet : BaseAdNetworkProvider {
    /// <summary>
    /// Set true when the SDK reports an interstitial cached and false on load failure or display;
    /// gates the wrapped show delegate.
    /// </summary>
    bool hasInterstitial;

    ChartboostAdNet(
      AdNetwork network, IRxVal<bool> videoInterstitialPlaying, 
      BannerFns bannerFns=null, InterstitialFns interstitialFns=null,
      IncentivizedFns incentivizedFns=null
    )
    : base(network, videoInterstitialPlaying, bannerFns, incentivizedFns: incentivizedFns) {
      Chartboost.didCacheInterstitial += _ => hasInterstitial = true;
      Chartboost.didFailToLoadInterstitial += (_, __) => hasInterstitial = false;
      Chartboost.didDisplayInterstitial += _ => hasInterstitial = false;
      // && short-circuits, so the raw show, which marks the interstitial as playing, runs only
      // while one is cached; refresh passes through unchanged.
      this.interstitialFns = F.opt(interstitialFns).map(fns =>
        new InterstitialFns(
          fns.refresh,
          () => hasInterstitial && fns.show()
        )
      );
      chartboostAndroidHandling();
    }

    public static Option<IAdNetworkProvider> apply(LORVARELConfig config) {
      var interstitialsEnabled = config.adNetInterstitialsEnabled(_ => _.chartboostEnabled);
      var incentivizedEnabled = config.adNetIncentivizedEnabled(_ => _.chartboostEnabled);
      // With both kinds disabled no SDK setup happens and None is returned.
      if (!interstitialsEnabled && !incentivizedEnabled) return F.none<IAdNetworkProvider>();

      Fn<string, Action<string>> log = prefix => _ => { };
      Fn<string, Action<CBLocation>> log0 = prefix => _ => { };

      var settings = CBSettings.Instance;
      // The same app id and signature go to all three stores; the platform index picks amazon (1)
      // over other Android builds (0).
      settings.SetIOSAppId(config.chartboost.appId);
      settings.SetIOSAppSecret(config.chartboost.appSignature);
      settings.SetAndroidAppId(config.chartboost.appId);
      settings.SetAndroidAppSecret(config.chartboost.appSignature);
      settings.SetAmazonAppId(config.chartboost.appId);
      settings.SetAmazonAppSecret(config.chartboost.appSignature);
      settings.SetAndroidPlatformIndex(
        Platform.subname == "amazon" ? 1 : 0
      );

      new GameObject("Chartboost").AddComponent<Chartboost>();
      var videoInterstitialPlaying = RxRef.a(false);
      Chartboost.WTF();

      Chartboost.didFailToLoadInterstitial += (loc, err) => log("didFailToLoadInterstitialEvent")(err.ToString());
      Chartboost.didDismissInterstitial += log0("didDismissInterstitial");
      Chartboost.didCloseInterstitial += log0("didCloseInterstitial");
      // The sole place that clears the playing flag set by the interstitial show delegate.
      Chartboost.didCloseInterstitial += _ => videoInterstitialPlaying.value = false;
      Chartboost.didClickInterstitial += log0("didClickInterstitial");
      Chartboost.didCacheInterstitial += log0("didCacheInterstitial");
      Chartboost.didDisplayInterstitial += log0("didDisplayInterstitial");
      Chartboost.didFailToLoadMoreApps += (_, err) => log("didFailToLoadMoreAppsEvent")(err.ToString());
      Chartboost.didDismissMoreApps += log0("didDismissMoreApps");
      Chartboost.didCloseMoreApps += log0("didCloseMoreApps");
      Chartboost.didClickMoreApps += log0("didClickMoreApps");
      Chartboost.didCacheMoreApps += log0("didCacheMoreApps");
      Chartboost.didDisplayMoreApps += log0("didDisplayMoreApps");
      Chartboost.didFailToRecordClick += (_, err) => log("didFailToRecordClick")(err.ToString());
      Chartboost.didFailToLoadRewardedVideo += (_, err) => log("didFailToLoadRewardedVideo")(err.ToString());
      Chartboost.didDismissRewardedVideo += log0("didDismissRewardedVideo");
      Chartboost.didCloseRewardedVideo += log0("didCloseRewardedVideo");
      Chartboost.didClickRewardedVideo += log0("didClickRewardedVideo");
      Chartboost.didCacheRewardedVideo += log0("didCacheRewardedVideo");
      Chartboost.didCompleteRewardedVideo += (_, __) => log0("didCompleteRewardedVideo");
      Chartboost.didDisplayRewardedVideo += _ => log0("didDisplayRewardedVideo");
      Chartboost.didCacheInPlay += _ => log0("didCacheInPlay");
      Chartboost.didFailToLoadInPlay += (_, err) => log("didFailToLoadInPlay")(err.ToString());
      Chartboost.didPauseClickForConfirmation += () => log("didPauseClickForConfirmation")(String.Empty);
      // With auto-caching off, loading is driven by the refresh and availability delegates below,
      // which request a cache when none is present.
      Chartboost.setAutoCacheAds(false);

      var interstitialFns = interstitialsEnabled.opt(() => new InterstitialFns(
        () => {
          if (!Chartboost.hasInterstitial(CBLocation.Default)) {
            Chartboost.cacheInterstitial(CBLocation.Default);
          }
        },
        () => {
          videoInterstitialPlaying.value = true;
          Chartboost.showInterstitial(CBLocation.Default);
          return true;
        }
      ));

      // Holds the future of the rewarded video being shown; each outcome handler completes it and
      // resets to None, so if completion fires before dismissal the future ends true and the
      // dismissal finds nothing pending.
      var incentivizedVideoWatched = F.none<FutureImpl<bool>>();
      Chartboost.didCompleteRewardedVideo += (loc, reward) => {
        incentivizedVideoWatched.each(f => f.completeSuccess(true));
        incentivizedVideoWatched = F.none<FutureImpl<bool>>();
      };
      Action<CBLocation> incentivizedVideoNotWatched = _ => {
        incentivizedVideoWatched.each(f => f.completeSuccess(false));
        incentivizedVideoWatched = F.none<FutureImpl<bool>>();
      };
      Chartboost.didDismissRewardedVideo += incentivizedVideoNotWatched;
      Chartboost.didFailToLoadRewardedVideo += (loc, _) => incentivizedVideoNotWatched(loc);
      // Every dismissal requests the next rewarded video.
      Chartboost.didDismissRewardedVideo += _ => Chartboost.cacheRewardedVideo(CBLocation.Default);

      var incentivizedFns = incentivizedEnabled.opt(() => new IncentivizedFns(
        () => {
          // Returns false while a cache is requested, so callers poll until a video is ready, as
          // IncentivizedFns.show requires.
          if (Chartboost.hasRewardedVideo(CBLocation.Default)) return true;
          Chartboost.cacheRewardedVideo(CBLocation.Default);
          return false;
        },
        () => {
          var future = new FutureImpl<bool>();
          // Stored before the show call so outcome events can complete it.
          incentivizedVideoWatched = F.some(future);
          Chartboost.showRewardedVideo(CBLocation.Default);
          return future;
        }
      ));

      return F.some(
        (IAdNetworkProvider)new ChartboostAdNet(
          AdNetwork.Chartboost, videoInterstitialPlaying, 
          interstitialFns: interstitialFns.orNull(),
          incentivizedFns: incentivizedFns.orNull()
        )
      );
    }

    void chartboostAndroidHandling() { }
  }
}
