/*
 * Defines the delegate bundles through which game code drives an ad network's banners,
 * interstitials and rewarded videos, and a base class holding one optional bundle per ad kind plus
 * a flag for a video interstitial on screen. Concrete providers build the delegates against their
 * SDK and pass them to the base constructor, which turns missing bundles into empty options.
 * IncentivizedFns chains its two delegates so a show is attempted only after availability is
 * confirmed.
 */
using System;
using System.Security.Policy;
using com.beltelor.LORVARELGame.Providers;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;
using GameObject = UnityEngine.GameObject;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public delegate bool ShowBannerFn(LORVARELConfig.Banner.Type type);
  public delegate void HideBannerFn();
  /// <summary>
  /// Pairs a banner's show and hide delegates; show receives the placement type and returns a bool.
  /// </summary>
  public class BannerFns {
    public readonly ShowBannerFn show;
    public readonly HideBannerFn hide;

    public BannerFns(ShowBannerFn show, HideBannerFn hide) { 
      this.show = show;
      this.hide = hide;
    }
  }

  /** 
	 Refreshes interstitial ad.
	 NOTE: should be called repeatedly, because sometime does not work.
	 It is safe to call this when interstitial if already loaded.
  */
  public delegate void RefreshInterstitialFn();

  /**
    Returns true if interstitial ad was shown.
   */
  public delegate bool ShowInterstitialFn();
  public class InterstitialFns {
    public readonly RefreshInterstitialFn refresh;
    public readonly ShowInterstitialFn show;

    public InterstitialFns(RefreshInterstitialFn refresh, ShowInterstitialFn show) {
      this.refresh = refresh;
      this.show = show;
    }
  }

	/**
	 * checks that incentivized ad is available.
	 * NOTE: does an async call and should be called continuously until
	 * ad is available.
	 */	
  public delegate bool HasIncentivizedFn();
  public delegate Option<Future<bool>> ShowIncentivizedFn();
  public delegate Future<bool> InternalShowIncentivizedFn();
  public class IncentivizedFns {
    public readonly ShowIncentivizedFn show;
    public readonly HasIncentivizedFn check;

    internal IncentivizedFns(HasIncentivizedFn check, InternalShowIncentivizedFn show) {
      this.check = check;
      // Inside the lambda, check and show are the constructor parameters, so the public show runs
      // the availability check first and yields Some of the network's future only when it passes,
      // else None without calling the network.
      this.show = () => check().opt(() => show());
    }
  }

  abstract class BaseAdNetworkProvider : IAdNetworkProvider {
    public AdNetwork network { get; private set; }
    public Option<BannerFns> bannerFns { get; protected set; }
    public IRxVal<bool> videoInterstitalShowing { get; protected set; }
    public Option<InterstitialFns> interstitialFns { get; protected set; }
    public Option<IncentivizedFns> incentivizedFns { get; protected set; }

    protected BaseAdNetworkProvider(
      AdNetwork network, IRxVal<bool> videoInterstitialShowing=null, 
      BannerFns bannerFns=null, InterstitialFns interstitialFns=null, 
      IncentivizedFns incentivizedFns=null
    ) {
      this.network = network;
      // A provider without its own flag gets a value starting at false, so the property is not
      // null after construction.
      this.videoInterstitalShowing = videoInterstitialShowing ?? RxRef.a(false);
      // F.opt maps a null bundle to None, so an unsupported ad kind reads as an empty option
      // rather than null.
      this.bannerFns = F.opt(bannerFns);
      this.interstitialFns = F.opt(interstitialFns);
      this.incentivizedFns = F.opt(incentivizedFns);
    }

    protected static bool isTablet {
      get {
        // http://answers.unity3d.com/questions/750358/how-to-find-the-screen-is-tablet-or-not.html
        var x = Screen.width / Screen.dpi;
        // Pixel size over dpi gives inches, and a diagonal of 6 or more counts as a tablet; for
        // example 1536 by 2048 pixels at 264 dpi is about 5.8 by 7.8 inches, a diagonal near 9.7,
        // so true. A dpi of 0 makes the float divisions infinite, which also yields true.
        var y = Screen.height / Screen.dpi;
        var diagonal = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));
        return diagonal >= 6;
      }
    }

    // ========================== UTILITIES

    protected static Action<A> logger<A>(string network, string prefix) {
      // These helpers return handlers shaped for one-argument, string and no-argument SDK events;
      // each handler ignores what it receives.
      return (A p) => {};
    }
    protected static Action<string> loggerS(string network, string prefix) {
      return logger<string>(network, prefix);
    }
    protected static Action logger0(string network, string prefix) {
      return () => {};
    }
  }
}
