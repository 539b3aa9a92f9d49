/*
 * Sets up InMobi's Android plugin from game config and exposes its banners and interstitials as
 * provider delegates, returning nothing when both are disabled. apply subscribes logging handlers
 * to the plugin's events, initializes it with the app id, then builds delegates that create or
 * destroy a banner at an orientation-based size and a type-based position, and load or show an
 * interstitial. No rewarded-video delegates are supplied, and the video interstitial flag is left
 * to the base default.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using com.beltelor.LORVARELLib;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELGame.AdNetworks {
  class InMobiAdNet : BaseAdNetworkProvider {
    const string NET_NAME = "InMobi";

    InMobiAdNet(AdNetwork network, IRxVal<bool> videoInterstitialShowing = null, BannerFns bannerFns = null,
      InterstitialFns interstitialFns = null, IncentivizedFns incentivizedFns = null
    ) : base(network, videoInterstitialShowing, bannerFns, interstitialFns, incentivizedFns) { }

    public static Option<IAdNetworkProvider> apply(LORVARELConfig config) {
      var bannersEnabled = config.adNetBannersEnabled(_ => _.inMobiEnabled);
      var interstitialsEnabled = config.adNetInterstitialsEnabled(_ => _.inMobiEnabled);
      if (!bannersEnabled && !interstitialsEnabled) return F.none<IAdNetworkProvider>();

      InMobiAndroidManager.onBannerInteractionEvent +=
        BaseAdNetworkProvider.logger<Dictionary<String, System.Object>>(NET_NAME, "onBannerInteractionEvent");
      InMobiAndroidManager.onBannerRequestFailedEvent +=
        BaseAdNetworkProvider.logger<IMErrorCode>(NET_NAME, "onBannerRequestFailedEvent");
      InMobiAndroidManager.onBannerRequestSucceededEvent +=
        BaseAdNetworkProvider.logger0(NET_NAME, "onBannerRequestSucceededEvent");
      InMobiAndroidManager.onDismissBannerScreenEvent +=
        BaseAdNetworkProvider.logger0(NET_NAME, "onDismissBannerScreenEvent");
      InMobiAndroidManager.onDismissInterstitialScreenEvent +=
        BaseAdNetworkProvider.logger0(NET_NAME, "onDismissInterstitialScreenEvent");
      InMobiAndroidManager.onInterstitialFailedEvent +=
        BaseAdNetworkProvider.logger<IMErrorCode>(NET_NAME, "onInterstitialFailedEvent");
      InMobiAndroidManager.onInterstitialInteractionEvent +=
        BaseAdNetworkProvider.logger<Dictionary<String, System.Object>>(NET_NAME, "onInterstitialInteractionEvent");

      InMobiAndroidManager.onInterstitialLoadedEvent += BaseAdNetworkProvider.logger0(NET_NAME, "onInterstitialLoadedEvent");
      InMobiAndroidManager.onLeaveApplicationEvent += BaseAdNetworkProvider.logger0(NET_NAME, "onLeaveApplicationEvent");
      InMobiAndroidManager.onShowBannerScreenEvent += BaseAdNetworkProvider.logger0(NET_NAME, "onShowBannerScreenEvent");
      InMobiAndroidManager.onShowInterstitialScreenEvent +=
        BaseAdNetworkProvider.logger0(NET_NAME, "onShowInterstitialScreenEvent");

      InMobiAndroid.initialize(config.inMobi.appId);

      var bannerFns = bannersEnabled.opt(() => new BannerFns(
        type => {
          var size = getBannerSize();
          var position = getBannerPosition(type);
          // A separately configured banner app id wins; otherwise the main app id is used.
          var appid = config.inMobi.bannerAppId.getOrElse(config.inMobi.appId);
          InMobiAndroid.createBanner(
            position, appid, size, config.inMobi.bannerRefreshInterval
          );
          // True is returned once the request is made; success or failure arrives only through the
          // banner events subscribed above.
          return true;
        },
        InMobiAndroid.destroyBanner
      ));

      var interstitialFns = interstitialsEnabled.opt(() => new InterstitialFns(
        () => {
          // Refresh issues a load request on every call, even when an interstitial is already
          // loaded.
          InMobiAndroid.loadInterstitial(config.inMobi.appId);
        },
        () => {
          var state = InMobiAndroid.getInterstitialState();
          // The state is lowercased before comparing, so READY or Ready also count; any other
          // state returns false without showing.
          if (state.ToLower() == "ready") {
            InMobiAndroid.showInterstitial();
            return true;
          }
          return false;
        }
      ));

      return F.some(
        (IAdNetworkProvider)new InMobiAdNet(AdNetwork.InMobi, null, bannerFns.orNull(), interstitialFns.orNull())
      );
    }

    private static InMobiAdSize getBannerSize() {
      return LORVARELSettings.portrait ? InMobiAdSize.Size_320X50 : InMobiAdSize.Size_468X60;
    }

    private static InMobiAdPosition getBannerPosition(LORVARELConfig.Banner.Type type) {
      if (type == LORVARELConfig.Banner.Type.Top) return InMobiAdPosition.TopCenter;
      if (type == LORVARELConfig.Banner.Type.Bottom) return InMobiAdPosition.BottomCenter;
      // Types other than Top and Bottom throw, and the exception leaves the banner show delegate.
      throw new IllegalStateException("Unknown banner type: " + type);
    }
  }
}
