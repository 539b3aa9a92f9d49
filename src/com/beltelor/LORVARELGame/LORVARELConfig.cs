/*
 * Parses a JSON document into a settings tree and reads from it, by dotted paths, the store links,
 * each ad network's credentials, the banner placement, the midgame interstitial interval and which
 * networks serve each kind of ad. Config walks a path one key at a time. Required reads throw when
 * the path is missing, while the opt reads give an empty Option. LORVARELConfig fills all its
 * fields in its constructor, so a missing required key or a value of the wrong kind makes
 * construction fail, not a later read.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELGame {
  // A tree of settings read by dotted paths, such as "game.play-button-pos".
  public class Config {
    readonly JsonNode root;

    public Config(JsonNode root) { this.root = root; }

    /// <summary>
    /// Walks the path key by key. Once a step lands on a node that is not an object, or on a
    /// missing key, the node becomes null and stays null, so the result is empty. For example
    /// "game.play-button-pos" on {"game":{"play-button-pos":3}} gives the 3, while
    /// "game.play-button-pos.x" gives none.
    /// </summary>
    Option<JsonNode> find(string path) {
      var node = root;
      foreach (var key in path.Split('.')) node = node is JsonObject ? node[key] : null;
      return F.opt(node);
    }

    /// <summary>
    /// Turns a missing path into a KeyNotFoundException that names the path. F.throws lets the
    /// throw sit inside the ?? expression as a JsonNode-typed value.
    /// </summary>
    JsonNode get(string path) {
      return find(path).getOrElse(null) ?? F.throws<JsonNode>(new KeyNotFoundException("No config value at " + path));
    }

    /// <summary>
    /// The sub-config is rooted at the found node, so its paths are relative to it. A node that is
    /// not an object gives a Config in which every lookup is missing.
    /// </summary>
    public Config getSubConfig(string path) { return new Config(get(path)); }
    public string getString(string path) { return get(path).GetValue<string>(); }
    /// <summary>
    /// Empty only when the path is missing or holds JSON null. A present value of another kind
    /// still throws from GetValue.
    /// </summary>
    public Option<string> optString(string path) { return find(path).map(_ => _.GetValue<string>()); }
    public float getFloat(string path) { return get(path).GetValue<float>(); }
    public int getInt(string path) { return get(path).GetValue<int>(); }
    public bool getBool(string path) { return get(path).GetValue<bool>(); }
    public Option<bool> optBool(string path) { return find(path).map(_ => _.GetValue<bool>()); }
  }

  public class LORVARELConfig {
    public class Banner {
      public enum Type { Top, Bottom }
    }

    public class Links {
      public readonly Option<string> noAds, rate, moreGames;

      public Links(Config c) {
        noAds = c.optString("no-ads");
        rate = c.optString("rate");
        moreGames = c.optString("more-games");
      }
    }

    public class ChartboostConfig {
      public readonly string appId, appSignature;

      public ChartboostConfig(Config c) {
        appId = c.getString("app-id");
        appSignature = c.getString("app-signature");
      }
    }

    public class RevMobConfig {
      public readonly string appId;
      public readonly Rect topBannerRect, bottomBannerRect;

      public RevMobConfig(Config c) {
        appId = c.getString("app-id");
        topBannerRect = rect(c.getSubConfig("top-banner-rect"));
        bottomBannerRect = rect(c.getSubConfig("bottom-banner-rect"));
      }

      /// <summary>
      /// All four of x, y, width and height are required. For example
      /// {"x":0,"y":0,"width":320,"height":50} gives a 320 by 50 rect at the origin.
      /// </summary>
      static Rect rect(Config c) { return new Rect(c.getFloat("x"), c.getFloat("y"), c.getFloat("width"), c.getFloat("height")); }
    }

    public class InMobiConfig {
      public readonly string appId;
      public readonly Option<string> bannerAppId;
      public readonly int bannerRefreshInterval;

      public InMobiConfig(Config c) {
        appId = c.getString("app-id");
        bannerAppId = c.optString("banner-app-id");
        bannerRefreshInterval = c.getInt("banner-refresh-interval");
      }
    }

    // Which ad networks serve one type of ad.
    public class AdTypeNetworks {
      /// <summary>
      /// All three flags are required booleans, so a missing one throws while the whole config is
      /// being built.
      /// </summary>
      public readonly bool chartboostEnabled, inMobiEnabled, revmobEnabled;

      public AdTypeNetworks(Config c) {
        chartboostEnabled = c.getBool("chartboost");
        inMobiEnabled = c.getBool("inmobi");
        revmobEnabled = c.getBool("revmob");
      }
    }

    public readonly Config underlying;
    public readonly Links links;
    public readonly ChartboostConfig chartboost;
    public readonly RevMobConfig revmob;
    public readonly InMobiConfig inMobi;
    public readonly Banner.Type bannerType;
    public readonly float midgameInterstitialInterval;
    /// <summary>
    /// Kept private, so callers reach them only through the adNet*Enabled methods with a selector.
    /// </summary>
    readonly AdTypeNetworks banners, interstitials, incentivized;

    /// <summary>
    /// Reads the sections in this order and stops at the first failure. JsonNode.Parse throws on
    /// malformed JSON before any section is read.
    /// </summary>
    public LORVARELConfig(string json) {
      underlying = new Config(JsonNode.Parse(json));
      links = new Links(underlying.getSubConfig("links"));
      chartboost = new ChartboostConfig(underlying.getSubConfig("chartboost"));
      revmob = new RevMobConfig(underlying.getSubConfig("revmob"));
      inMobi = new InMobiConfig(underlying.getSubConfig("inmobi"));
      // Matched case-insensitively, so "top", "Top" and "TOP" all give Banner.Type.Top. A name
      // that is not in the enum throws from Enum.Parse.
      bannerType = (Banner.Type) Enum.Parse(typeof(Banner.Type), underlying.getString("ads.banner"), true);
      // Seconds of play between midgame interstitials, since MidgameInterstitials adds
      // Time.deltaTime against it.
      midgameInterstitialInterval = underlying.getFloat("ads.midgame-interstitial-interval");
      banners = new AdTypeNetworks(underlying.getSubConfig("ads.banners"));
      interstitials = new AdTypeNetworks(underlying.getSubConfig("ads.interstitials"));
      incentivized = new AdTypeNetworks(underlying.getSubConfig("ads.incentivized"));
    }

    /// <summary>
    /// The caller picks one network's flag. For example adNetBannersEnabled(n =&gt;
    /// n.inMobiEnabled) gives the value of ads.banners.inmobi.
    /// </summary>
    public bool adNetBannersEnabled(Fn<AdTypeNetworks, bool> enabled) { return enabled(banners); }
    public bool adNetInterstitialsEnabled(Fn<AdTypeNetworks, bool> enabled) { return enabled(interstitials); }
    public bool adNetIncentivizedEnabled(Fn<AdTypeNetworks, bool> enabled) { return enabled(incentivized); }
  }
}
