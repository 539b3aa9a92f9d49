/*
 * Gathers whatever providers the three networks' apply calls return and serves banners and
 * interstitials through the first provider that succeeds. A MidgameInterstitials behaviour that
 * survives scene loads counts play time and calls back into showInterstitial each time the
 * configured interval passes. The start and stop calls reset and pause that count. After each
 * interstitial attempt, every provider's interstitial functions are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELGame.AdNetworks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.beltelor.LORVARELGame.Providers {
  public class AdsProvider {
    readonly LORVARELConfig config;
    readonly List<IAdNetworkProvider> providers = new List<IAdNetworkProvider>();
    readonly MidgameInterstitials midgame;
    bool startInterstitialShown;

    public AdsProvider(LORVARELConfig config) {
      this.config = config;
      // The order of these adds is the fallback order that showBanner and showInterstitial try.
      ChartboostAdNet.apply(config).each(providers.Add);
      InMobiAdNet.apply(config).each(providers.Add);
      RevMobAdNet.apply(config).each(providers.Add);
      refreshInterstitials();

      var midgameObject = new GameObject("Midgame Interstitials");
      // Kept across scene loads, so the play-time count survives level changes.
      Object.DontDestroyOnLoad(midgameObject);
      midgame = midgameObject.AddComponent<MidgameInterstitials>();
      midgame.interval = config.midgameInterstitialInterval;
      midgame.show = showInterstitial;
    }

    void refreshInterstitials() {
      foreach (var p in providers) p.interstitialFns.each(fns => fns.refresh());
    }

    public void showBanner() {
      // Any stops at the first provider whose show returns true, and a provider without banner
      // functions counts as false. The result is dropped, so nothing reports a banner that no
      // network showed.
      providers.Any(p => p.bannerFns.map(fns => fns.show(config.bannerType)).getOrElse(false));
    }

    public void hideBanner() {
      foreach (var p in providers) p.bannerFns.each(fns => fns.hide());
    }

    public void showInterstitial() {
      // The first success wins. If Chartboost returns false and InMobi shows, RevMob is never
      // asked.
      providers.Any(p => p.interstitialFns.map(fns => fns.show()).getOrElse(false));
      // Runs whether or not any provider showed an ad.
      refreshInterstitials();
    }

    // once a run
    public void showStartInterstitial() {
      if (startInterstitialShown) return;
      // The flag is set before showing, so a show that fails still uses up the start interstitial.
      startInterstitialShown = true;
      showInterstitial();
    }

    public void showQuitInterstitial() { showInterstitial(); }

    public void startMidgameInterstitials() {
      // Resetting played means the first midgame ad comes a full interval after this call.
      midgame.played = 0;
      midgame.playing = true;
    }

    public void stopMidgameInterstitials() { midgame.playing = false; }
  }

  // Counts the time played and shows an interstitial each time the interval passes.
  public class MidgameInterstitials : MonoBehaviour {
    /// <summary>
    /// interval and played are in seconds. While playing is true, played grows by Time.deltaTime
    /// each frame.
    /// </summary>
    internal float interval, played;
    internal bool playing;
    internal Action show;

    void Update() {
      if (!playing) return;
      played += Time.deltaTime;
      // For example, with an interval of 30 an ad shows after about 30 seconds of play. The count
      // then restarts at zero rather than carrying the excess over.
      if (played < interval) return;
      played = 0;
      // show has to be set before playing turns on, and AdsProvider sets it in its constructor.
      show();
    }
  }
}
