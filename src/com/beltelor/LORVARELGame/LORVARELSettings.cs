/*
 * Reports portrait when the screen is taller than wide, so a square screen counts as landscape.
 */
using UnityEngine;

namespace com.beltelor.LORVARELGame {
  public static class LORVARELSettings {
    public static bool portrait { get { return Screen.height > Screen.width; } }
  }
}
