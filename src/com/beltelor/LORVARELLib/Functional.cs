/*
 * Small functional helpers: function delegates, a Unit value, an Option struct, a Try holding an
 * optional caught exception, and the F factory functions.
 */
using System;

namespace com.beltelor.LORVARELLib.Functional {
  public delegate A Fn<A>();
  public delegate B Fn<A, B>(A a);

  public struct Unit { }

  /// <summary>
  /// The default struct, new Option&lt;A&gt;(), has isDefined false, and that is how F.none builds
  /// an empty Option.
  /// </summary>
  public struct Option<A> {
    readonly A value;
    public readonly bool isDefined;

    public Option(A value) {
      this.value = value;
      isDefined = true;
    }

    public void each(Action<A> action) { if (isDefined) action(value); }
    public Option<A> tap(Action<A> action) { each(action); return this; }
    public Option<B> map<B>(Fn<A, B> mapper) { return isDefined ? F.some(mapper(value)) : F.none<B>(); }
    public A getOrElse(A orElse) { return isDefined ? value : orElse; }
    public A orNull() { return getOrElse(default(A)); }
  }

  public class Try {
    public readonly Option<Exception> exception;
    public Try(Option<Exception> exception) { this.exception = exception; }
  }

  public static class F {
    public static readonly Unit unit = new Unit();

    public static Option<A> none<A>() { return new Option<A>(); }
    public static Option<A> some<A>(A value) { return new Option<A>(value); }
    /// <summary>
    /// opt turns null into none, whereas some(null) gives a defined Option holding null.
    /// </summary>
    public static Option<A> opt<A>(A value) { return value == null ? none<A>() : some(value); }

    public static Try doTry(Action action) {
      try {
        action();
        return new Try(none<Exception>());
      }
      catch (Exception e) {
        return new Try(some(e));
      }
    }

    /// <summary>
    /// Declared to return A so that a throw can stand where a value is expected, as in the ?? chain
    /// in Config.get.
    /// </summary>
    public static A throws<A>(Exception e) { throw e; }
  }
}
