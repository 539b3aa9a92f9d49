/*
 * Logs an exception as an error that shows only its type name and message, with no stack trace.
 */
using System;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Logger {
  public static class Log {
    public static void error(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); }
  }
}
