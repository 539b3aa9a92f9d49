using UnityEngine;

namespace com.beltelor.LORVARELLib.Utilities {
  public static class Platform {
    // the store the build is for: "google" or "amazon"
    public static readonly string subname = "google";
  }

  public static class RectExts {
    public static Rect with(this Rect rect, float x, float y) { return new Rect(x, y, rect.width, rect.height); }
  }
}
