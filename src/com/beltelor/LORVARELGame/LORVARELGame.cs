/*
 * Holds the game's singleton, made lazily on first access. It loads the config text asset and,
 * once the config future completes, builds the ads provider. The file also has a back-key check
 * and a thin analytics wrapper.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELGame.Providers;
using com.beltelor.LORVARELLib.Concurrent;
using UnityEngine;

namespace com.beltelor.LORVARELGame {
  public class LORVARELGame {
    // a text asset in the game's Resources folder
    const string CONFIG_RESOURCE = "LORVARELConfig";

    static LORVARELGame _instance;
    public static LORVARELGame instance { get { return _instance ?? (_instance = new LORVARELGame()); } }

    public readonly Future<LORVARELConfig> configuration;
    public readonly Future<AdsProvider> ads;
    public readonly Analytics analytics = new Analytics();

    LORVARELGame() {
      var config = new FutureImpl<LORVARELConfig>();
      var adsProvider = new FutureImpl<AdsProvider>();
      configuration = config;
      ads = adsProvider;
      // The listener is added before the config completes, so the ads future completes inside
      // completeSuccess. Both futures are done by the time the constructor returns.
      config.onSuccess(c => adsProvider.completeSuccess(new AdsProvider(c)));
      // A missing asset, or one that is not text, makes this throw. _instance then stays null, and
      // the next access tries again.
      config.completeSuccess(new LORVARELConfig(((TextAsset) Resources.Load(CONFIG_RESOURCE)).text));
    }

    // Escape, which is Android's back key, went down this frame.
    public static bool ESCPressed { get { return Input.GetKeyDown(KeyCode.Escape); } }

    public static void OnGUI() { }
  }

  public class Analytics {
    /// <summary>
    /// Only category, action, label and value reach AnalyticsService. Dimensions and metrics are
    /// not passed on.
    /// </summary>
    public void Event(
      string category, string action, string label, int value,
      Dictionary<string, string> dimensions, Dictionary<string, float> metrics
    ) {
      AnalyticsService.LogEvent(category, action, label, value);
    }
  }
}
