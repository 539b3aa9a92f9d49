/*
 * Describes one ad network as its name, the optional banner, interstitial and incentivized
 * functions it offers, and a readable flag for a showing video interstitial.
 */
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public enum AdNetwork { Chartboost, InMobi, RevMob }

  public interface IAdNetworkProvider {
    AdNetwork network { get; }
    Option<BannerFns> bannerFns { get; }
    IRxVal<bool> videoInterstitalShowing { get; }
    Option<InterstitialFns> interstitialFns { get; }
    Option<IncentivizedFns> incentivizedFns { get; }
  }
}
