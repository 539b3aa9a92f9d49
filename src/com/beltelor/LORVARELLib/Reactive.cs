/*
 * Minimal reactive types: a Subject that calls its subscribers on each push, and RxRef, a settable
 * value that can be read through IRxVal.
 */
using System;
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Reactive {
  public interface IObservable<A> {
    void subscribe(Action<A> onChange);
  }

  public class Subject<A> : IObservable<A> {
    readonly List<Action<A>> observers = new List<Action<A>>();
    public void subscribe(Action<A> onChange) { observers.Add(onChange); }
    /// <summary>
    /// Iterates over a copy, so a subscriber added during a push is first called on the next push.
    /// </summary>
    public void push(A value) { foreach (var o in observers.ToArray()) o(value); }
  }

  public interface IRxVal<A> {
    A value { get; }
  }

  public class RxRef<A> : IRxVal<A> {
    public A value { get; set; }
  }

  public static class RxRef {
    public static RxRef<A> a<A>(A value) { return new RxRef<A> { value = value }; }
  }
}
