/*
 * Sets up the RevMob SDK for Android from game config and exposes its banners and fullscreen
 * interstitials as provider delegates, returning nothing in the editor or when both kinds are
 * disabled. apply creates a persistent listener object whose RevMobCallbacks component turns SDK
 * callbacks into Fullscreen received and shown streams. The provider subscribes to those streams
 * to keep an interstitial-ready flag and wraps the raw delegates so refreshing and showing follow
 * that flag.
 */
using System;
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;
using Object = UnityEngine.Object;
using Platform = com.beltelor.LORVARELLib.Utilities.Platform;

namespace com.beltelor.LORVARELGame.AdNetworks {
  using com.beltelor.LORVARELLib.Reactive;

  class RevMobAdNet : BaseAdNetworkProvider {
    bool interstitialReady;

    RevMobAdNet(RevMobCallbacks callbacks, AdNetwork network, BannerFns bannerFns = null,
      InterstitialFns interstitialFns = null
    ) : base(network, bannerFns: bannerFns) {
      callbacks.interstitialReceived.subscribe(_ => interstitialReady = true);
      callbacks.interstitialShown.subscribe(_ => interstitialReady = false);

      // Refresh runs only while nothing is ready, so a received but unshown fullscreen is not
      // replaced; show needs the ready flag before calling the inner show.
      this.interstitialFns = F.opt(interstitialFns).map(fns =>
        new InterstitialFns(
          () => {
            if (!interstitialReady) fns.refresh();
          },
          () => interstitialReady && fns.show()
        ));
    }

    public static Option<IAdNetworkProvider> apply(LORVARELConfig config) {
      var bannersEnabled = config.adNetBannersEnabled(_ => _.revmobEnabled);
      var interstitialsEnabled = config.adNetInterstitialsEnabled(_ => _.revmobEnabled);

      // && binds tighter than ||, so running in the editor alone also returns None.
      if (!bannersEnabled && !interstitialsEnabled || Application.isEditor)
        return F.none<IAdNetworkProvider>();

      var callbackObject = new GameObject("RevMob Callbacks Listener");
      var callbacks = callbackObject.AddComponent<RevMobCallbacks>();
      // Kept across scene loads so the listener outlives the starting scene; its name is what
      // RevMob.Start receives.
      Object.DontDestroyOnLoad(callbackObject);
      var revmob = RevMob.Start(new Dictionary<string, string> {{"Android", config.revmob.appId}}, callbackObject.name);

      // The fullscreen from the latest refresh, shared by the refresh and show delegates below.
      Option<RevMobFullscreen> interstitial = F.none<RevMobFullscreen>();

      // Top and Bottom map to their configured rects; any other type throws via F.throws, typed as
      // Rect so it fits the conditional.
      Fn<LORVARELConfig.Banner.Type, Rect> rectSolver = type =>
        type == LORVARELConfig.Banner.Type.Top 
          ? config.revmob.topBannerRect 
          : type == LORVARELConfig.Banner.Type.Bottom
            ? config.revmob.bottomBannerRect : F.throws<Rect>(new ArgumentException("Unknown banner type: " + type));

      var bannerFns = bannersEnabled.opt(
        () => new BannerFns(
          type => {
            var rect = rectSolver(type);
            var revmobPosition = type == LORVARELConfig.Banner.Type.Top
              ? RevMob.Position.TOP_CENTER
              : type == LORVARELConfig.Banner.Type.Bottom
                ? RevMob.Position.BOTTOM_CENTER
                : F.throws<RevMob.Position>(new ArgumentException("Unknown banner type: " + type));
            // Rect values are truncated to ints, e.g. an xMin of 10.7 becomes 10.
            revmob.ShowBanner(revmobPosition, (int) rect.xMin, (int) rect.yMin, (int) rect.width, (int) rect.height);
            return true;
          },
          () => { }
        ));

      var interstitialFns = interstitialsEnabled.opt(
        () => new InterstitialFns(
          () => {
            // The previous fullscreen is released before a new one is created, and F.opt turns a
            // null result into None.
            interstitial.each(_ => _.Release());
            interstitial = F.opt(revmob.CreateFullscreen());
          },
          () => interstitial.tap(_ => _.Show()).isDefined
        ));

      return F.some(
        (IAdNetworkProvider)new RevMobAdNet(callbacks, AdNetwork.RevMob, bannerFns.orNull(), interstitialFns.orNull())
      );
    }
  }

  /// <summary>
  /// Receives RevMob callbacks carrying an ad type or message string; only the Fullscreen type is
  /// forwarded, received to _interstitialReceived and displayed to _interstitialShown, which
  /// RevMobAdNet uses to set its ready flag.
  /// </summary>
  class RevMobCallbacks : MonoBehaviour {
    public const string AD_TYPE_BANNER = "Banner";
    public const string AD_TYPE_FULLSCREEN = "Fullscreen";

    readonly Subject<Unit> _interstitialReceived = new Subject<Unit>();
    public IObservable<Unit> interstitialReceived { get { return _interstitialReceived; } }

    readonly Subject<Unit> _interstitialShown = new Subject<Unit>();
    public IObservable<Unit> interstitialShown { get { return _interstitialShown; } }

    static void log(string type, string msg) {
    }

    protected void AdDidReceive(string revMobAdType) {
      log("AdDidReceive", revMobAdType);
      if (revMobAdType == AD_TYPE_FULLSCREEN) _interstitialReceived.push(F.unit);
    }
    protected void AdDidFail(string revMobAdType) {
      log("AdDidFail", revMobAdType);
    }
    protected void AdDisplayed(string revMobAdType) {
      log("AdDisplayed", revMobAdType);
      if (revMobAdType == AD_TYPE_FULLSCREEN) _interstitialShown.push(F.unit);
    }
    protected void UserClickedInTheAd(string revMobAdType) {
      log("UserClickedInTheAd", revMobAdType);
    }
    protected void UserClosedTheAd(string revMobAdType) {
      log("UserClosedTheAd", revMobAdType);
    }
    protected void InstallDidReceive(string message) {
      log("InstallDidReceive", message);
    }
    protected void InstallDidFail(string message) {
      log("InstallDidFail", message);
    }
  }
}
