/*
 * Turns a bool into an Option, calling ifTrue only when the bool is true.
 */
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class BoolExts {
    public static Option<A> opt<A>(this bool b, Fn<A> ifTrue) { return b ? F.some(ifTrue()) : F.none<A>(); }
  }
}
