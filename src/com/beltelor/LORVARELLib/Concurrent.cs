/*
 * A minimal single-value future. Listeners added before completion are queued and run by
 * completeSuccess, while listeners added afterwards run at once with the stored value.
 */
using System;
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Concurrent {
  public class Future<A> {
    protected Option<A> result = F.none<A>();
    protected readonly List<Action<A>> listeners = new List<Action<A>>();

    public void onSuccess(Action<A> action) {
      if (result.isDefined) result.each(action);
      else listeners.Add(action);
    }
  }

  public class FutureImpl<A> : Future<A> {
    public void completeSuccess(A value) {
      result = F.some(value);
      foreach (var l in listeners) l(value);
      listeners.Clear();
    }
  }
}
